/*
 * Drives the player's behavior state machine on top of BehaviorController. PlayerBehaviors
 * registers its behavior names through SetMethodDatas. Each CallBehaviors call runs the current
 * behavior and switches to whatever name it returns. SetBehavior calls Finally on the outgoing
 * behavior before switching and records the start time. IsCancellable decides whether a new action
 * may interrupt the current one, using the cancellableBehaviors table, grounding and per-motion
 * cancel times from the animation time asset. ComboExe picks the next attack stage from the
 * current behavior or the stored Attack parameter, writes it into the Attack method data's param,
 * and then starts Attack.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class PlayerBehavController : BehaviorController
{
    #region 宣言
    /// <summary>
    /// switch文をできるだけ使用したくないので、戻る先の状態保存に
    /// ディクショナリ型を使用する
    /// </summary>
    public Dictionary<string, string[]> cancellableBehaviors = new Dictionary<string, string[]>();

    private float currentBehavStartTime;

    /// <summary>
    /// プレイヤーのモーションの時間情報
    /// </summary>
    private PlayerAnimationTimes timeDatas;

    /// <summary>
    /// 外部入力のステータス管理クラス
    /// </summary>
    private PlayerStatusOut statusOut;

    /// <summary>
    /// プレイヤーのコライダー
    /// </summary>
    private PlayerCollider pCollider;

    /// <summary>
    /// 攻撃モーションの時に、連携後のモーションを実行するかどうか
    /// </summary>
    private bool isAfterCombo;
    #endregion


    #region Unityメソッド
    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        behavScript = GetComponent<PlayerBehaviors>();
        pCollider = GetComponent<PlayerCollider>();
        // Cancel windows come from the Player's scriptable animation times, so a Player must exist
        // on this object or a parent.
        timeDatas = GetComponentInParent<Player>().scriptableObjects.animationTimes;
        // The key is the running behavior and the value lists the behaviors that may interrupt it.
        // Normal and Move need no entry because IsCancellable lets anything through from them.
        cancellableBehaviors.Add("Attack", new string[] { "Roll", "Jump" });
        cancellableBehaviors.Add("Roll", new string[] { "Jump" });
    }


    protected override void Start()
    {
        base.Start();
        // ComboExe reads GaugeLevel from this to pick the fourth attack variant.
        statusOut = GetComponentInParent<Player>().statusOut;
        isAfterCombo = false;
    }
    #endregion

    #region メソッド
    /// <summary>
    /// プレイヤーのステートマシーンが持つメソッドを辞書に登録する
    /// </summary>
    /// <param name="behavNames">メソッドの名前の配列</param>
    public void SetMethodDatas(IEnumerable<string> behavNames)
    {
        foreach (var behavName in behavNames)
        {
            SetMethodData(behavName);
        }
    }

    public override bool SetBehavior(string behaviorName, params object[] param)
    {
        // Finally runs only when the name changes. Re-setting the same behavior, as
        // PlayerController does every frame for Move, Climb or a jump, does not end it.
        if (currentBehav_str != behaviorName)
        {
            ((PlayerBehaviors)behavScript).CallFinally(currentBehav_str);
        }

        // A failed switch resets the start time to zero, so a later IsCancellable measures elapsed
        // time from zero.
        bool isSucsess = base.SetBehavior(behaviorName, param);
        if (isSucsess)
        {
            currentBehavStartTime = Time.time;
        } else
        {
            currentBehavStartTime = 0f;
        }
        return isSucsess;
    }

    public override void CallBehaviors()
    {
        if (CurrentBehavior != null)
        {
            string oldName = currentBehav_str;
            // Returns the name to run next; the same name means the behavior stays.
            string newName = ((PlayerBehaviors)behavScript).CallBehavior(currentBehav_str, CurrentBehavior.param);

            if (newName != oldName)
            {
                // A different name switches state with no parameters, which also calls Finally on
                // the old behavior.
                SetBehavior(newName, null);
            }
            else if (isAfterCombo)
            {
                // When ComboExe chains from one attack stage to the next, SetBehavior keeps the
                // name Attack and skips Finally. Finally therefore runs here after the new stage's
                // first call, and clearing isAfterCombo makes it happen once per chain.
                InitializeFlags();
                ((PlayerBehaviors)behavScript).CallFinally(currentBehav_str);
                isAfterCombo = false;

            }
            else
            {
                // isFirstCall is cleared only when the behavior continues unchanged.
                behavScript.isFirstCall = false;
            }
        }
    }

    /// <summary>
    /// 現在の状態を受け取り、状態変更可能かどうかを返す
    /// </summary>
    /// <param name="behavior">現在の状態を表すパラメータ</param>
    /// <returns>状態変更可能かどうか</returns>
    public bool IsCancellable(string behavior)
    {
        // Normal and Move are interruptible even for a null name, which is how CanDoAnything and
        // SetCoreAreaEvent ask whether the player is free.
        if (currentBehav_str == "Normal" ||
            currentBehav_str == "Move")
        {
            return true;
        }
        string[] cancellableStr;
        // Behaviors without an entry, such as Climb or Damaged, are never cancellable.
        if (cancellableBehaviors.TryGetValue(currentBehav_str, out cancellableStr))
        {
            if (Array.IndexOf(cancellableStr, behavior) >= 0)
            {
                // Jump may cancel only while grounded.
                if (behavior == "Jump" && !pCollider.isGrounded)
                {
                    return false;
                }
                float cancelTime = 0f;
                string returnName = currentBehav_str;
                // During Attack, the cancel time belongs to the stage stored in the Attack data's
                // first parameter, for example Attack2, not to Attack itself.
                if (currentBehav_str == "Attack")
                {
                    BehaviorMethodData data;
                    behavStr_toMethodData.TryGetValue("Attack", out data);
                    returnName = (string)data.param[0];
                }
                cancelTime = returnCancelTime(returnName);
                // Example: a Roll started at 10.0 with Roll_cancel 0.4 allows a Jump from 10.4 on.
                return Time.time - currentBehavStartTime >= cancelTime;
            }
        }
        return false;
    }

    public void ComboExe()
    {
        string behavAboutCombo = null;
        BehaviorMethodData data = null;
        // Throws when no Attack method data is registered, so SetMethodDatas must have run first.
        if (!behavStr_toMethodData.TryGetValue("Attack", out data))
        {
            throw new NullReferenceException();
        }
        // Entering Attack from another behavior starts a fresh one-slot parameter array and chains
        // from that behavior. Inside Attack, the stored stage is the chain point.
        if (CurrentBehav_str != "Attack")
        {
            behavAboutCombo = CurrentBehav_str;
            data.param = new object[1];
        }
        else
        {
            behavAboutCombo = (string)data.param[0];
        }

        // isAfterCombo stays true only for stage-to-stage chains, which CallBehaviors completes
        // with Finally. The entry cases below clear it.
        isAfterCombo = true;
        switch (behavAboutCombo)
        {
            case ("Move"):
                data.param[0] = "DashAttack";
                isAfterCombo = false;
                break;
            case ("Jump"):
                data.param[0] = "JumpAttack";
                isAfterCombo = false;
                break;
            case ("Roll"):
                data.param[0] = "RollAttack";
                isAfterCombo = false;
                break;
            case ("Normal"):
                data.param[0] = "Attack1";
                isAfterCombo = false;
                break;
            case ("Attack1"):
                data.param[0] = "Attack2";
                break;
            case ("Attack2"):
                data.param[0] = "Attack3";
                break;
            case ("Attack3"):
                // Example: GaugeLevel 2 yields Attack4_2. returnCancelTime handles Attack4_1
                // through Attack4_3 and throws on any other.
                string magicLevel = "Attack4_" + ((int)statusOut.GaugeLevel).ToString();
                data.param[0] = magicLevel;
                break;
            case ("JumpAttack"):
                data.param[0] = "Attack2";
                break;
            case ("DashAttack"):
                data.param[0] = "Attack2";
                break;
            case ("RollAttack"):
                data.param[0] = "Attack2";
                break;
            // Any other source, including the Attack4 stages, logs and throws.
            default:
                Debug.LogWarning("stage: " + behavAboutCombo);
                throw new NullReferenceException();
        }
        SetBehavior("Attack", data.param);
    }

    /// <summary>
    /// コンフィグから各モーションのキャンセル可能時間を引っ張ってき
    /// 引数で指定したモーションのキャンセル時間を返す
    /// </summary>
    /// <param name="behaviorName">リターンしたいモーション</param>
    /// <returns>モーションのキャンセル可能時間</returns>
    private float returnCancelTime(string behaviorName)
    {
        float cancelTime;
        // Maps a behavior or attack-stage name to its cancel window in seconds from the animation
        // time asset. Unlisted names, including a bare Attack, log and throw.
        switch (behaviorName)
        {
            case ("Roll"):
                cancelTime = timeDatas.Roll_cancel;
                break;
            case ("Attack1"):
                cancelTime = timeDatas.Attack1_cancel;
                break;
            case ("Attack2"):
                cancelTime = timeDatas.Attack2_cancel;
                break;
            case ("Attack3"):
                cancelTime = timeDatas.Attack3_cancel;
                break;
            case ("Attack4_1"):
                cancelTime = timeDatas.Attack4_1_cancel;
                break;
            case ("Attack4_2"):
                cancelTime = timeDatas.Attack4_2_cancel;
                break;
            case ("Attack4_3"):
                cancelTime = timeDatas.Attack4_3_cancel;
                break;
            case ("DashAttack"):
                cancelTime = timeDatas.DashAttack_cancel;
                break;
            case ("RollAttack"):
                cancelTime = timeDatas.RollAttack_cancel;
                break;
            case ("JumpAttack"):
                cancelTime = timeDatas.JumpAttack_cancel;
                break;
            default:
                Debug.LogWarning("behaviorName: " + behaviorName);
                throw new Exception();
        }
        return cancelTime;
    }
    #endregion
}
