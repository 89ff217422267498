/*
 * Sets a Cinemachine virtual camera's priority to priorityInTrigger when an object whose child tag
 * part matches targetTag enters the trigger, and restores the priority saved in Start when such an
 * object leaves.
 */
using UnityEngine;
using Cinemachine;

public class TriggerCameraComposer : MonoBehaviour
{

    [SerializeField]
    private CinemachineVirtualCamera targetCamera;

    // このスクリプトがアタッチされるトリガーに、ぶつかっていいオブジェクトのタグ。
    [SerializeField]
    private string targetTag;

    // このスクリプトがアタッチされるトリガーにぶつかっている間だけ、targetCameraが有効になる。
    // 何度も写らないように。
    [SerializeField]
    private int priorityInTrigger;
    
    // profityの初期値
    private int initialPriority;

    // Use this for initialization
    void Start()
    {
        initialPriority = targetCamera.Priority;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // Only the part after the first slash is compared, so "Player/Attack" matches a targetTag
        // of Attack; a tag with no slash is compared whole.
        if(TagUtility.getChildTagName(other.tag) == targetTag)
        {
            targetCamera.Priority = priorityInTrigger;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (TagUtility.getChildTagName(other.tag) == targetTag)
        {
            targetCamera.Priority = initialPriority;
        }
    }

}
