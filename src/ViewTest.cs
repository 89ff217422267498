/*
 * Each frame, turns this enemy toward the Player field about the vertical axis, then picks the
 * nearest Player-tagged object it can see and draws a line to it, collapsing the line to a single
 * point when nothing is seen.
 */
using System.Linq;
using UnityEngine;

public class ViewTest : MonoBehaviour
{
    public GameObject Player;

    public GameObject Line;
    private GameObject seenTarget = null;  // 範囲内で一番近い視認範囲内のオブジェクト
    private LineRenderer lineRenderer;


    private float viewAngle;       // 視野角
    private float viewDist;        // 視野距離

    // Use this for initialization
    void Start()
    {
        lineRenderer = Line.GetComponent<LineRenderer>();

        // Both limits are copied once in Start, so later changes in the parameter table are not
        // picked up.
        viewAngle = GetComponent<Enemy>().ParameterTable.GeneralParameters.ViewAngle;
        viewDist = GetComponent<Enemy>().ParameterTable.GeneralParameters.ViewDist;

    }

    // Update is called once per frame
    void Update()
    {

        Quaternion relative =
            Quaternion.LookRotation(Player.transform.position - transform.position);

        // Keeping only the yaw stops the enemy from tilting: a look rotation of (20, 90, 0)
        // becomes (0, 90, 0).
        relative = Quaternion.Euler(Vector3.Scale(relative.eulerAngles, new Vector3(0, 1, 0)));

        transform.rotation = relative;


        CheckView();
        SetLine();

    }

    // 視認判定
    void CheckView()
    {
        seenTarget = null;

        // Drops Player-tagged objects whose parent is also tagged Player, which leaves the
        // top-level player objects, those at the scene root included.
        var ps = GameObject.FindGameObjectsWithTag("Player").Where(p => p.transform.parent == null || p.transform.parent.tag != "Player");


        foreach (GameObject p in ps)
        {
            // プレイヤーの方向を変数ｌに格納
            var l = p.transform.position + new Vector3(0, 1, 0) - transform.position;

            // 敵の正面とプレイヤーへの方向の差の絶対値を求める
            var angle = Vector3.Angle(l, transform.forward);

            // The cast can hit field geometry as well as players, so a wall in front of a player
            // blocks the sight check.
            var layerMask = 1 << (LayerMask.NameToLayer("Field")) | 1 << (LayerMask.NameToLayer("Player"));
            RaycastHit hit;
            // true: ray が衝突したときに、そのオブジェクトの情報を戻り値として返す
            Physics.SphereCast(transform.position, 0.1f, l, out hit, viewDist, layerMask);

            // A player is seen only if it lies within viewAngle of forward and the cast's first
            // hit is that player, aimed one unit above its position.
            if (angle <= viewAngle && hit.collider != null && hit.collider.gameObject == p)
            {
                if (seenTarget == null)
                {
                    seenTarget = p;
                }
                else
                {
                    // Only a strictly shorter distance replaces the current target, so on a tie
                    // the earlier target is kept.
                    var distance = (seenTarget.transform.position - transform.position).magnitude;

                    var currentDist = (p.transform.position - transform.position).magnitude;

                    if (distance > currentDist)
                    {
                        seenTarget = p;
                    }
                }
            }
        }
    }

    private void SetLine()
    {
        Vector3[] vectors;

        if (seenTarget != null)
        {
            vectors = new Vector3[] { transform.position, seenTarget.transform.position };
        }
        else
        {
            vectors = new Vector3[] { transform.position, transform.position };
        }
        lineRenderer.SetPositions(vectors);
    }
}
