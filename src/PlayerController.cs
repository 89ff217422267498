/*
 * Turns one frame of PlayerInput into behavior changes and handles incoming damage for a player.
 * controll sets the move state and crouch, then keeps Climb, Move or the current jump running with
 * the move direction. Afterwards it tries Roll, Jump and Attack in that order, each only when
 * IsCancellable allows. It ends by telling PlayerCollider whether the player is busy, so
 * assassination events are withdrawn. DamageProcess applies damage unless the player is rolling,
 * already damaged or dead, then chooses Die, no reaction, or a Damaged behavior with a falter
 * size.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using Utility;

/// <summary>
/// プレイヤーのコントローラー、ビヘイビアの実行を操作する非シングルトンなクラス
/// </summary>
[RequireComponent(typeof(PlayerBehavController))]
[RequireComponent(typeof(PlayerBehaviors))]
[RequireComponent(typeof(PlayerInputEvent))]
[RequireComponent(typeof(ViewChecker))]
public class PlayerController : MonoBehaviour, IDamageable
{
    /// <summary>
    /// 自オブジェクトのビヘイビアマシーンのスクリプト
    /// これを通してプレイヤーの挙動を管理する
    /// </summary>
    private PlayerBehavController bCon;

    private PlayerBehaviors behavScript;

    /// <summary>
    /// 自オブジェクトのコライダー
    /// このスクリプトには、別スクリプトから受信した
    /// コライダーの当たり判定を受け取るメゾッドがある
    /// </summary>
    private PlayerCollider pCollider;

    private PlayerStatusIn statusIn;

    private Animator animator;

    private CapsuleCollider collider;

    private float firstColliderHeight;

    /// <summary>
    /// 方法無視可能な行動リスト
    /// </summary>
    private ArrayList cancellableBehaviors = new ArrayList();


    // Use this for initialization
    void Start()
    {
        bCon = GetComponent<PlayerBehavController>();
        behavScript = GetComponent<PlayerBehaviors>();
        pCollider = GetComponent<PlayerCollider>();
        animator = GetComponent<Animator>();
        collider = GetComponent<CapsuleCollider>();
        firstColliderHeight = collider.height;
        // Collects every behavior name that can interrupt another, without duplicates; bCon's
        // Awake has already filled its table. Example: Roll and Jump give two entries.
        foreach (var cancelBehav in bCon.cancellableBehaviors.Values)
        {
            foreach (var behav in cancelBehav)
            {
                if (cancellableBehaviors.IndexOf(behav) < 0)
                {
                    cancellableBehaviors.Add(behav);
                }
            }
        }
    }

    /// <summary>
    /// PlayerStatusInクラスのインスタンスを渡す
    /// </summary>
    /// <param name="_statusIn">PlayerStatusInのインスタンスのコピー</param>
    public void SetStatusIn(PlayerStatusIn _statusIn)
    {
        statusIn = _statusIn;
    }

    /// <summary>
    /// コントローラー本体から入力情報を受け取る関数
    /// フィールド上のプレイヤーが操作するキャラクターが切り替わったら
    /// この関数を実行するゲームコントローラーの実行ブロックを書き換えることで入力を反映する
    /// </summary>
    /// <param name="input"></param>
    public void controll(PlayerInput input)
    {
        if (this.tag == "Player/Player1")
        {
            Debug.Log("behav: " + bCon.CurrentBehav_str);
        }
        bool isCrouch = input.TryGetInput<bool>(this, InputEnum.IsCrouch);
        // Dash takes priority over crouch for the move state, but the crouch animation and
        // collider height still follow the crouch input.
        if (input.TryGetInput<bool>(this, InputEnum.IsDash))
        {
            statusIn.moveState = MoveStates.Dash;
        }
        else if (isCrouch)
        {
            statusIn.moveState = MoveStates.Crouch;
        }
        else
        {
            statusIn.moveState = MoveStates.Walk;
        }
        animator.SetBool("isCrouch", isCrouch);
        // The collider height is left unchanged while rolling.
        if (bCon.CurrentBehav_str != "Roll")
        {
            pCollider.ChangeColliderHeight(isCrouch);
        }
        Vector3 inputForce = input.TryGetInput<Vector3>(this, InputEnum.MoveDirection);
        // Move starts only from Normal with input of squared length 0.1 or more. Example: (0.3, 0,
        // 0.2) gives 0.13 and starts it.
        bool isMove = bCon.CurrentBehav_str == "Normal"
                      && inputForce.sqrMagnitude >= 0.1f;
        // Climbing wins over movement whenever the collider reports it. The jump branch re-sets
        // the same jump name with fresh input, which SetBehavior does not treat as a change.
        bool doClimb = pCollider.isClimbing || bCon.CurrentBehav_str == "Climb";
        bool doMove = isMove || bCon.CurrentBehav_str == "Move";
        bool doJump = bCon.CurrentBehav_str == "Jump" || bCon.CurrentBehav_str == "CoopJump";
        if (doClimb)
        {
            bCon.SetBehavior("Climb", inputForce);
        }
        else if (doMove)
        {
            bCon.SetBehavior("Move", inputForce);
        }
        else if (doJump)
        {
            bCon.SetBehavior(bCon.CurrentBehav_str, inputForce);
        }


        if (input.TryGetInput<bool>(this, InputEnum.IsRoll) && bCon.IsCancellable("Roll"))
        {
            bCon.SetBehavior("Roll", inputForce);
        }

        if (input.TryGetInput<bool>(this, InputEnum.IsJump) && bCon.IsCancellable("Jump"))
        {
            bCon.SetBehavior("Jump", inputForce);
        }

        if (input.TryGetInput<bool>(this, InputEnum.IsAttack) && bCon.IsCancellable("Attack"))
        {
            bCon.ComboExe();
        }

        // Busy means IsCancellable(null) is false, which holds for any behavior other than Normal
        // or Move.
        pCollider.SetCoreAreaEvent(!bCon.IsCancellable(null));
    }

    public bool CanDoAnything()
    {
        // True only in Normal or Move, since no table entry lists a null name.
        return bCon.IsCancellable(null);
    }

    public void DamageProcess(GameObject attacker, GameObject attackCollider, float attack)
    {
        // Boar attackers and BossTail-layer colliders cause a big falter. Everything else causes a
        // small one.
        var falterEnum = attacker.tag == "Enemy/Boar" ||
                         (attackCollider != null && LayerMask.LayerToName(attackCollider.layer) == "BossTail")
                         ? FalterEnum.BigFalter : FalterEnum.SmallFalter;
        Debug.LogWarning("currentBehav_str: " + bCon.CurrentBehav_str);
        // During Roll, an ongoing Damaged, or after death, the hit is ignored entirely, including
        // the effect and sound.
        if (bCon.CurrentBehav_str != "Damaged" &&
            bCon.CurrentBehav_str != "Roll" &&
            !behavScript.isDied)
        {
            statusIn.Damage(attack);
            SingletonMonoBehaviour<Utility.Effects.EffectContainer>.Instance["Damaged"]
                .Play(transform);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("Damaged");
            // Death is checked before the fire-ball and Field cases, so lethal damage from those
            // still sets Die. Non-lethal hits from them deal damage without a Damaged reaction.
            if (statusIn.Hp <= 0)
            {
                bCon.SetBehavior("Die");
            }
            else if (attackCollider != null && attackCollider.tag == "FireBall")
            {
                return;
            }
            else if (attacker.tag == "Field")
            {
                return;
            }
            else
            {
                // The falter size and the attacker are passed as the behavior's parameters.
                bCon.SetBehavior("Damaged", falterEnum, attacker);
            }
        }
    }
}
