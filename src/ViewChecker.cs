/*
 * Tests line of sight. It gathers every object with the given tags, keeps those within viewDegree
 * of Head's forward whose raycast from Head hits them first, and returns the one nearest by hit
 * distance. When no Head is set, Start picks one. Player objects get a child "center" raised by
 * the collider's height offset, and other objects use themselves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ViewChecker : MonoBehaviour {
    //視界開始地点。メインカメラ等のついたオブジェクトを指定しましょう。
    public GameObject Head;


    protected virtual void Start()
    {
        // A Head assigned in the inspector skips this setup.
        if (Head == null)
        {
            if (TagUtility.getParentTagName(tag) == "Player")
            {
                var otherParams = GetComponentInParent<Player>().scriptableObjects.otherParameters;
                //centerオブジェクトを作る
                GameObject center = new GameObject("center");
                // The child sits HeightOffset above this object with identity local rotation, so
                // its forward always follows this object's forward.
                center.transform.position
                    = transform.position + new Vector3(0, GetComponent<PlayerCollider>().HeightOffset, 0);
                center.transform.parent = transform;
                center.transform.localRotation = Quaternion.identity;

                Head = center;
            }
            else
            {
                Head = this.gameObject;
            }
        }
    }

    // 視界にタグが含まれるかを返す。
    // out変数に一番距離が近いオブジェクトを返す
    public bool CheckView(string[] searchTags, out GameObject discoverObj, float viewDegree, float maxDist = -1f)
    {
        discoverObj = null;
        var gameObjs = searchTags.SelectMany(GameObject.FindGameObjectsWithTag);
        Dictionary<float, GameObject> distObjs = new Dictionary<float, GameObject>();

        foreach (var obj in gameObjs)
        {
            //対象への方向を取る
            Vector3 targetPos = obj.transform.position;
            Vector3 targetHeadVec = targetPos - Head.transform.position;
            //視界となす角を導出
            float angle = Vector3.Angle(targetHeadVec, Head.transform.forward);

            //視界に入る対象オブジェクトをチェック
            int guessLayer = (1 << obj.layer);
            // Only the target's own layer and "Field" are tested, so field geometry or another
            // object on the target's layer in between blocks the view.
            int fieldLayer = (1 << LayerMask.NameToLayer("Field"));
            int layerMask = guessLayer | fieldLayer;

            RaycastHit hit;
            //-1f 最大距離
            if (maxDist == -1f) Physics.Raycast(Head.transform.position, targetHeadVec, out hit, 10000f, layerMask, QueryTriggerInteraction.Ignore);
            else Physics.Raycast(Head.transform.position, targetHeadVec, out hit, maxDist, layerMask, QueryTriggerInteraction.Ignore);
            // A miss leaves the collider null, so out-of-range or unreachable targets are skipped.
            if (hit.collider == null) continue;


            // The hit must be the target itself; an angle check alone would count objects behind
            // walls.
            if (angle <= viewDegree && hit.collider.gameObject == obj)
            {
                // Keyed by hit distance; of two targets at exactly the same distance the later one stays.
                distObjs[hit.distance] = obj;
            }
        }
        // If nothing is visible, the result is false and discoverObj stays null.
        if (distObjs.Count() == 0) return false;

        // Smallest hit distance wins, so the closest visible object is returned.
        discoverObj = distObjs.OrderBy(p => p.Key).First().Value;
        return true;



    }


}
