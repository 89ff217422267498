/*
 * Small-fire attack driven through a FoxDisc. Pre plays the animation and tells the disc how many
 * fireballs to prepare, a count chosen by whether HP is above DangerHp. When the disc reports
 * Wait, Main switches it to Fire and keeps passing it the target until it reports Stop, then
 * returns Default.
 */
using UnityEngine;

/// <summary>
/// 火を出す攻撃プログラム
/// </summary>
public class SmallFire : EnemyMultipleBehavior {
    /// <summary>炎を投げる板</summary>
    private FoxDisc disc;

    private FoxParameters detailedParameters;

    private bool isNormallyFinished;
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public SmallFire(int _behavNum, EnemyComponentData _data, FoxDisc _disc) : base(_behavNum, _data) {
        disc = _disc;
        detailedParameters = (FoxParameters)aiScript.ParameterTable;
    }

    public int Pre() {
        if (isFirstCall) {
            // Set true only when Pre hands over to Main, so Pre_Finally clears the disc's
            // fireballs only when Pre was cut short.
            isNormallyFinished = false;

            animator.SetTrigger("ToSmallFire");

            var initiateAmount = 0;
            // HP exactly equal to DangerHp counts as danger.
            if (statusOut.Hp > detailedParameters.DangerHp) {
                initiateAmount = detailedParameters.SmallFireAmount_Normal;
            } else {
                initiateAmount = detailedParameters.SmallFireAmount_Danger;
            }
            disc.Initiate(initiateAmount);

        } else if (disc.Mode == FoxDisc.Modes.Wait) {
            state = State.Main;
            isNormallyFinished = true;
            return behavNum;
        }
        return behavNum;
    }

    public int Main() {
        // Reassigned on every call, so the disc follows the current target.
        disc.target = target;

        if (isFirstCall) {
            disc.Mode = FoxDisc.Modes.Fire;
        } else {
            if (disc.Mode == FoxDisc.Modes.Stop) {
                return (int)Fox.NextBehavior.Default;
            }
        }
        return behavNum;
    }

    public void Pre_Finally() {
        if (!isNormallyFinished) {
            disc.DestroyAllFireBall();
        }
    }

    public void Main_Finally() {
        // Main always clears the remaining fireballs when it exits.
        disc.DestroyAllFireBall();
    }
}
