/*
 * Projectile that flies in a straight line toward a player. Initial aims it at the target's
 * collider height offset and starts a ten-second countdown to removal. FixedUpdate moves it only
 * after Initial, and touching the Field layer or any Player-tagged collider removes it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 飛んでくる炎
/// </summary>
public class FireBall : MonoBehaviour {
    const float DESTROY_SECOND = 10f;

    GameObject target;
    Rigidbody rigid;

    Vector3 moveDirection;

    bool isFired;
	
    private void Start() {
        isFired = false;
    }
	
    /// <summary>
    /// 初期化時に呼ぶ。
    /// </summary>
    /// <param name="_target">飛んでいく敵</param>
    public void Initial(GameObject _target , float speed) {
        target = _target;
        rigid = GetComponent<Rigidbody>();

        var otherParameters = target.GetComponentInParent<Player>().scriptableObjects.otherParameters;

        var targetPosition = target.transform.position + Vector3.up * target.GetComponent<PlayerCollider>().HeightOffset;

        // Normalising before scaling makes speed units per second whatever the distance; the
        // direction is fixed at launch and never re-aims.
        moveDirection = (targetPosition - transform.position).normalized * speed;

        isFired = true;

        StartCoroutine("DestroyCounter");
    }

    /// <summary>
    /// 発射済みならFixedUpdate時に移動させる
    /// </summary>
    private void FixedUpdate() {
        if (isFired) {
            rigid.MovePosition(transform.position + moveDirection * Time.deltaTime);
        }
    }

    public void Destroy() {
        // Removal only happens once fired, so contacts before Initial leave the ball in place.
        if (isFired) {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider c) {
        var layerName = LayerMask.LayerToName(c.gameObject.layer);
        if(layerName == "Field" || TagUtility.getParentTagName(c.tag) == TagUtility.ParentName.Player.ToString()) {
            Destroy();
        }
    }

    IEnumerator DestroyCounter() {
        yield return new WaitForSeconds(DESTROY_SECOND);
        Destroy();
    }
}
