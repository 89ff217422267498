/*
 * Tail swipe behaviour. The constructor gathers every AttackCollider under the body and disables
 * them. Pre plays the animation. Main enables the colliders on its first call and disables them
 * again once it finishes. Main_Finally also disables them, so they never stay live when Main is
 * cut short.
 */
using UnityEngine;

/// <summary>
/// 移動・攻撃プログラム
/// </summary>
public class TailAttack : EnemyMultipleBehavior {
    /// <summary>攻撃判定用のコライダー</summary>
    private AttackCollider[] attackColliders;

    private FoxParameters detailedParameters;

    public TailAttack(int _behavNum, EnemyComponentData _data) : base(_behavNum, _data) {
        detailedParameters = (FoxParameters)aiScript.ParameterTable;

        // Collected once here; attack colliders added under the body later are not switched.
        attackColliders = transform.GetComponentsInChildren<AttackCollider>();
        SetColliderEnabled(false);
    }

    public int Pre() {
        if (isFirstCall) {
            animator.SetTrigger("ToTailAttack");
        } else if(isFinish) {
            state = State.Main;
            return behavNum;
        }
        return behavNum;
    }

    public int Main() {
        if (isFirstCall) {
            SetColliderEnabled(true);
        } else if (isFinish) {
            // Damage is live only between the first call of Main and the animation finish (or a cut
            // short swing's Main_Finally).
            SetColliderEnabled(false);
            return (int)Fox.NextBehavior.Default;
        }
        return behavNum;
    }

    public void Pre_Finally() { }

    public void Main_Finally() { SetColliderEnabled(false); }

    //敵の攻撃を検出する箇所を切り替える
    void SetColliderEnabled(bool enabled) {
        foreach (var attackCollider in attackColliders) {
            // Switches the Collider on the same object as each AttackCollider.
            attackCollider.GetComponent<Collider>().enabled = enabled;
            //Damageを切り替えるのはこっちのスクリプトからやる(animation開始/終了のタイミング)
            if (enabled) {
                // Damage is recomputed on every enable from the current Attack × TailATKMultiple
                // and truncated to int; for example, 25 × 1.5 = 37.5 becomes 37.
                attackCollider.Initial((int)(statusOut.Attack * detailedParameters.TailATKMultiple), aiScript.gameObject, null);
            }
        }
    }
}
