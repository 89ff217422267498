/*
 * Rush behaviour. Pre plays the rush animation and passes to Main when that animation finishes.
 * Main pushes the body forward each frame until the base marks it finished, then returns Default.
 */
using UnityEngine;

/// <summary>
/// 移動・攻撃プログラム
/// </summary>
public class FoxRush : EnemyMultipleBehavior {

    private AnimationClip rushClip;

    private FoxParameters detailedParameters;
    private float rushSpeed;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FoxRush(int _behavNum, EnemyComponentData _data, AnimationClip _rushClip) : base(_behavNum, _data) {
        rushClip = _rushClip;
        detailedParameters = (FoxParameters)aiScript.ParameterTable;
        // Speed is set so that RushDistance is covered in one play of the clip; for example, 10
        // units over a 2 s clip gives 5 units per second.
        rushSpeed = detailedParameters.RushDistance / rushClip.length;
    }

    /// <summary>
    /// モード:Pre
    /// </summary>
    public int Pre() {
        if (isFirstCall) {
            animator.SetTrigger("ToRush");
        } else if (isFinish) {
            state = State.Main;
            return behavNum;
        }
        return behavNum;
    }

    /// <summary>
    /// モード:Main
    /// </summary>
    public int Main() {
        if (isFinish) {
            return (int)Fox.NextBehavior.Default;
        }

        // Adds this frame's forward step to the base's moveDirection.
        moveDirection += transform.forward * rushSpeed * Time.deltaTime;

        return behavNum;
    }
}
