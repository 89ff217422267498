/*
 * Turns two canvases toward the main cameras each frame: Start pairs canvas i with the i-th tagged
 * camera, sorted by the PlayerNum of its parent PlayerInput, and LateUpdate rotates each canvas so
 * its forward points from its camera through the canvas.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class EnemyEmotionUI : MonoBehaviour
{
    // 操作プレイヤー
    public GameObject[] canvases = new GameObject[2];

    private Dictionary<GameObject, GameObject> canvasTocamera;

    // Use this for initialization
    void Start()
    {
        var gameObjects = GameObject.FindGameObjectsWithTag("MainCamera");

        // Only one or two MainCamera-tagged objects are accepted; zero or more than two throws.
        if (gameObjects.Length > 2 || gameObjects.Length <= 0)
        {
            throw new System.InvalidOperationException();
        }

        gameObjects =
            gameObjects.OrderBy(p =>
                {
                    return p.GetComponentInParent<PlayerInput>().PlayerNum;
                })
            .ToArray();

        canvasTocamera = new Dictionary<GameObject, GameObject>();



        // With one camera, both canvases use camera 0 and layer Camera1; with two, canvas 1 gets
        // camera 1 and layer Camera2.
        for (int i = 0; i < 2; i++)
        {
            int n;
            if (gameObjects.Length == 1 && i == 1)
            {
                n = 0;
            }
            else
            {
                n = i;
            }

            canvasTocamera.Add(canvases[i], gameObjects[n]);

            //Layerを設定する
            var ln = "Camera" + (n + 1);

            canvases[i].layer = LayerMask.NameToLayer(ln);
        }
    }

    void LateUpdate()
    {

        foreach (var pair in canvasTocamera)
        {
            // ２つにcanvasのrotationを、Playerに向けさせる
            // 操作しているプレイヤーに向く

            pair.Key.transform.rotation = Quaternion.LookRotation(-(pair.Value.transform.position - pair.Key.transform.position));
        }
    }
}
