/*
 * Splits the screen between two camera rigs, or gives the whole screen to one of them, from the
 * two inspector flags. Start caches each rig's Camera and applies the layout. Update then applies
 * it again every frame, so changes to the flags take effect while running.
 */
using UnityEngine;
using System;

public class CameraComposer : MonoBehaviour {
    [SerializeField]
    private GameObject firstCameraObject;
    [SerializeField]
    private bool isUseFirst;
    [SerializeField]
    private GameObject secondCameraObject;
    [SerializeField]
    private bool isUseSecond;

    private Camera firstCamera;
    private Camera secondCamera;

    void Start () {
        firstCamera = firstCameraObject.GetComponent<Camera>();
        secondCamera = secondCameraObject.GetComponent<Camera>();
        SetViewPort(isUseFirst, isUseSecond);
	}

    void Update()
    {
            // Runs every frame, so with both flags off the exception below is thrown each frame.
            SetViewPort(isUseFirst, isUseSecond);
    }

    public void SetViewPort(bool isFirst, bool isSecond)
    {
        if (isFirst && isSecond) // 両方にコンポーネントが設定されていれば両方画面表示
        {
            // Rigs are turned on before their rects are set, so both halves show at once.
            SetCameraActive(true, true);
            firstCamera.rect = new Rect(0f, 0f, 0.5f, 1.0f);
            secondCamera.rect = new Rect(0.5f, 0f, 0.5f, 1.0f);
            // GetComponentsInChildren also returns the root's own Camera, so child cameras such as
            // overlays get the same half as the main camera.
            foreach (var cam in firstCameraObject.GetComponentsInChildren(typeof(Camera)))
            {
                (cam as Camera).rect = new Rect(0f, 0f, 0.5f, 1.0f);
            }
            foreach (var cam in secondCameraObject.GetComponentsInChildren(typeof(Camera)))
            {
                (cam as Camera).rect = new Rect(0.5f, 0f, 0.5f, 1.0f);
            }
        }
        else if (isFirst)
        {
            // Only the first rig is switched off or on here; the second keeps its old rects and
            // gets new ones when it is next used.
            SetCameraActive(true, false);
            firstCamera.rect = new Rect(0f, 0f, 1.0f, 1.0f);
            foreach (var cam in firstCameraObject.GetComponentsInChildren(typeof(Camera)))
            {
                (cam as Camera).rect = new Rect(0f, 0f, 1.0f, 1.0f);
            }
        }
        else if (isSecond)
        {
            SetCameraActive(false, true);
            secondCamera.rect = new Rect(0f, 0f, 1.0f, 1.0f);
            foreach (var cam in secondCameraObject.GetComponentsInChildren(typeof(Camera)))
            {
                (cam as Camera).rect = new Rect(0f, 0f, 1.0f, 1.0f);
            }
        }
        else
        {
            // Both rigs are turned off before the throw, so nothing renders.
            SetCameraActive(false, false);
            throw new System.Exception("All Camera is not active !");
        }
    }

    /// <summary>
    /// Toggles the whole GameObjects, so children and their other components are switched along
    /// with the cameras.
    /// </summary>
    private void SetCameraActive(bool first, bool second)
    {
        firstCameraObject.SetActive(first);
        secondCameraObject.SetActive(second);
    }
}
