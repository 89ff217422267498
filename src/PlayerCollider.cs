/*
 * Tracks the player's ground, climb, landing and trigger-area state for the other player scripts.
 * FixedUpdate probes for ground and, when contact is lost, delays clearing isGrounded by one frame
 * through a UniRx timer. Update then derives the one-frame landing flag and the peak height used
 * for fall damage. Collision callbacks time contact with Climbable objects to raise isClimbing.
 * Trigger callbacks collect assassination targets and a partner for the Coop event.
 * SetCoreAreaEvent, called by PlayerController, turns a target in view into an Attack event on
 * PlayerInputEvent and withdraws it when the view, the target or the player's freedom is lost.
 */
using System;
using UniRx;
using UnityEngine;


/// <summary>
/// プレイヤーオブジェクトのコライダーを管理するクラス
/// </summary>
public class PlayerCollider : MonoBehaviour
{
    /// <summary>
    /// プレイヤーが地面に付いているかどうか
    /// これがtrueの時はすべての行動ができる
    /// </summary>
    [NonSerialized]
    public bool isGrounded;

    /// <summary>
    /// 着地した瞬間にだけtrueになるフラグ
    /// </summary>
    [NonSerialized]
    public bool isLandingNow;

    /// <summary>
    /// 自身に壁登りフラグがあるかどうか
    /// </summary>
    [NonSerialized]
    public bool isClimbing;

    /// <summary>
    /// True while the last OnCollisionStay contact is on a layer other than Field.
    /// </summary>
    [NonSerialized]
    public bool isTouchingButField;

    /// <summary>
    /// 登れる障害物
    /// </summary>
    [NonSerialized]
    public ClimbableObject climbObj;

    /// <summary>
    /// 入力を管理するクラス
    /// </summary>
    private PlayerInput input;

    /// <summary>
    /// ステータスから送信される情報を格納するクラス
    /// </summary>
    private PlayerStatusIn statusIn;


    /// <summary>
    /// 前フレームでisGroundedがtrueだったかどうか
    /// </summary>
    private bool beforeGrounded;

    /// <summary>
    /// 落ちた時の最高地点
    /// </summary>
    private float fallLocation;

    /// <summary>
    /// 連携できるオブジェクトがコライダーに入っているかどうか
    /// </summary>
    private bool isInCoopCollider;

    /// <summary>
    /// 連携できる対象のオブジェクト
    /// </summary>
    private GameObject coopColliderPlayer;

    private PlayerOtherParameters otherParameters;

    /// <summary>
    /// コライダーの高さを保存する変数
    /// </summary>
    private float firstColliderHeight;

    /// <summary>
    /// 自オブジェクトのコライダー
    /// </summary>
    private CapsuleCollider collider;

    /// <summary>
    /// BehavControllerにisGroundedを送信するタイミングをぶつ切りにするための変数
    /// </summary>
    private bool isGrounded_now = false;

    /// <summary>
    /// Pending one-frame timer that will clear isGrounded. Touching ground again disposes it and
    /// sets it back to null.
    /// </summary>
    private IDisposable isGroundedDisposable;

    private PlayerInputEvent eventScript;

    private ViewChecker viewScript;

    /// <summary>
    /// Seconds of continuous contact with a Climbable object; reset when a new contact begins.
    /// </summary>
    private float climbTime;

    /// <summary>
    /// The target that currently holds the Attack event. SetCoreAreaEvent compares against it so
    /// the event is replaced only when the target changes.
    /// </summary>
    private GameObject viewCore;

    /// <summary>
    /// 自オブジェクトのコライダーに触れている暗殺対象
    /// </summary>
    private System.Collections.Generic.List<GameObject> assassinateTargets;

    /// <summary>
    /// Half the collider height in local units; the ground probe adds 0.1 to it.
    /// </summary>
    public float HeightOffset
    {
        get { return collider.height / 2; }
    }

    /// <summary>
    /// コンポーネント初期化関数
    /// </summary>
    private void Awake()
    {
        eventScript = GetComponent<PlayerInputEvent>();
        viewScript = GetComponent<ViewChecker>();
        input = GetComponentInParent<PlayerInput>();
        otherParameters = GetComponentInParent<Player>().scriptableObjects.otherParameters;
        collider = GetComponent<CapsuleCollider>();
        // The full height is saved once, so ChangeColliderHeight can halve and restore it without
        // compounding.
        firstColliderHeight = collider.height;
    }

    /// <summary>
    /// 初期化処理関数
    /// </summary>
    private void Start()
    {
        assassinateTargets = new System.Collections.Generic.List<GameObject>();
        isGrounded = isLandingNow = isClimbing = false;
    }

    /// <summary>
    /// PlayerStatusInクラスのインスタンスを渡す
    /// </summary>
    /// <param name="_statusIn">PlayerStatusInのインスタンスのコピー</param>
    public void SetStatusIn(PlayerStatusIn _statusIn)
    {
        statusIn = _statusIn;
    }

    private void FixedUpdate()
    {
        // Ground is probed down to half the height plus 0.1, with the radius scaled by the
        // object's x scale.
        isGrounded_now = Utility.ObjectMethods.checkGrounded(transform, HeightOffset + 0.1f, transform.lossyScale.x * collider.radius);

        // 接地コンテナを解除する条件
        // ・地面にいない 且つ
        // 　前回まで接地していた
        // 解除は1フレーム遅らせる
        if (!isGrounded_now && isGrounded)
        {
            // Only one clear is scheduled. When it fires, it copies the then-current
            // isGrounded_now. Example: leaving ground on one step keeps isGrounded true until one
            // frame later.
            if (isGroundedDisposable == null)
            {
                isGroundedDisposable = Observable.TimerFrame(1).Take(1).Subscribe(_ =>
                {
                    isGrounded = isGrounded_now;
                });
            }
        }
        // 地面にいたらコンテナを付ける
        else if (isGrounded_now)
        {
            if (isGroundedDisposable != null)
            {
                isGroundedDisposable.Dispose();
                isGroundedDisposable = null;
            }
            isGrounded = true;
        }

        // コライダー内にCoopColliderがなくなったらイベントを解除、一度もしていなかったらObjectをnullに
        if (!isInCoopCollider)
        {
            eventScript.DisposeEvent(EventId.Coop);
            coopColliderPlayer = null;
        }
        else
        {
            // A removed Coop event is added again once the player is grounded inside a partner's
            // area.
            if (!eventScript.Contains(EventId.Coop) && isGrounded)
            {
                SetCoopEvent();
            }
            isInCoopCollider = false;
        }
    }
    private void Update()
    {
        // フレーム毎で取らないとUpdate前の状態で取られる
        isLandingNow = (beforeGrounded != isGrounded) && isGrounded;
        beforeGrounded = isGrounded;

        // 地面にいないとき、落ちた最高地点を更新し続ける
        if (!isGrounded)
        {
            float currentLocation = transform.position.y;
            if (currentLocation > fallLocation)
            {
                fallLocation = currentLocation;
            }
        }

        // 着地したときに落下ダメージの計算処理を行う
        if (isLandingNow)
        {
            // Fall damage uses the peak height. statusIn must be set through SetStatusIn before
            // the first landing. The peak then drops to -100 so the next fall tracks its own
            // height.
            statusIn.checkFallDamage(fallLocation, transform);
            fallLocation = -100;
        }
    }

    public void SetCoreAreaEvent(bool hasBehavior)
    {
        // While the player is busy, every event is disposed, not only the target events.
        if (hasBehavior)
        {
            viewCore = null;
            eventScript.DisposeAll();
            return;
        }
        GameObject discoverObj;
        // Only an Enemy/Core object within AssassinateViewDegree that is also in
        // assassinateTargets counts.
        bool view = viewScript.CheckView(new string[] { "Enemy/Core" }, out discoverObj, otherParameters.AssassinateViewDegree);
        GameObject target = assassinateTargets.Find(p => p == discoverObj);
        if (view && target != null)
        {
            // The same target keeps its existing event; a new target first clears Assassinate,
            // Attack and Strip.
            if (viewCore != target)
            {
                DisposeCoreEvent();
                eventScript.SetEvent(EventId.Attack, target);
                viewCore = target;
            }
        }
        else
        {
            DisposeCoreEvent();
            viewCore = null;
        }
    }

    private void DisposeCoreEvent()
    {
        eventScript.DisposeEvent(EventId.Assassinate);
        eventScript.DisposeEvent(EventId.Attack);
        eventScript.DisposeEvent(EventId.Strip);
    }

    private void SetCoopEvent()
    {
        // The Coop event carries the current move input direction along with the partner object.
        Vector3 input_dir = input.TryGetInput<Vector3>(this, InputEnum.MoveDirection);
        eventScript.SetEvent(EventId.Coop, coopColliderPlayer, input_dir);
    }

    public void ChangeColliderHeight(bool isDecrease)
    {
        if (isDecrease)
        {
            // Example: a saved height of 2.0 becomes 1.0 here, and passing false restores 2.0.
            collider.height = firstColliderHeight / 2;
        }
        else
        {
            collider.height = firstColliderHeight;
        }
    }

    /// <summary>
    /// 登れるオブジェクトに触れたかどうかをチェックし、
    /// フラグを操作する
    /// </summary>
    /// <param name="c">コリジョン</param>
    private void OnCollisionEnter(Collision c)
    {
        // 壁登りコライダーに触れた
        if (c.gameObject.tag == "Climbable")
        {
            // Each new contact must last ClimbStartTime again before climbing starts.
            climbTime = 0;
        }
    }

    private void OnCollisionStay(Collision c)
    {
        // 壁登りコライダーに触れている最中
        if (c.gameObject.tag == "Climbable")
        {
            // Example: with ClimbStartTime 0.5 and 0.02-second physics steps, isClimbing turns
            // true after about 25 stay reports.
            climbTime += Time.deltaTime;
            // 一定時間触れ続けたら登る処理に入るようにする
            if (climbTime >= otherParameters.ClimbStartTime)
            {
                climbObj = c.gameObject.GetComponent<ClimbableObject>();
                isClimbing = true;
            }
            else
            {
                isClimbing = false;
            }
        }
        // Only the last reported collider decides this value, so with several contacts it follows
        // callback order.
        if (LayerMask.LayerToName(c.gameObject.layer) != "Field")
        {
            isTouchingButField = true;
        }
        else
        {
            isTouchingButField = false;
        }
    }

    private void OnCollisionExit(Collision other)
    {
        if (other.gameObject.tag == "Climbable")
        {
            // climbObj keeps its last value after leaving.
            isClimbing = false;
        }
    }

    /// <summary>
    /// 衝突したコライダーのタグを調べる
    /// </summary>
    /// <param name="c">衝突オブジェクトの情報が入った変数</param>
    private void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Enemy/AreaCollider")
        {
            // The enemy is the area collider's parent. Entering the same area twice adds it twice,
            // and OnTriggerExit removes one copy.
            assassinateTargets.Add(c.transform.parent.gameObject);
        }

        // A partner's area, whose parent is not this object, sets the Coop event on entry only
        // while grounded. Otherwise FixedUpdate adds the event once the player is grounded.
        if (c.gameObject.tag == "CoopAreaCollider" &&
            c.transform.parent != transform && isGrounded)
        {
            coopColliderPlayer = c.transform.parent.gameObject;
            SetCoopEvent();
        }
    }

    private void OnTriggerStay(Collider c)
    {
        // 衝突しているコライダーをもう一度チェックする
        if (c.gameObject.tag == "CoopAreaCollider" &&
            c.transform.parent != transform)
        {
            coopColliderPlayer = c.transform.parent.gameObject;
            isInCoopCollider = true;
        }
    }

    /// <summary>
    /// 衝突を辞めたコライダーのタグを調べる
    /// </summary>
    /// <param name="c">衝突オブジェクトの情報が入った変数</param>
    private void OnTriggerExit(Collider c)
    {
        if (c.gameObject.tag == "Enemy/AreaCollider")
        {
            var target = c.transform.parent.gameObject;
            assassinateTargets.Remove(target);
            // Leaving the viewed target's area withdraws its events at once, without waiting for
            // SetCoreAreaEvent.
            if (viewCore == target)
            {
                DisposeCoreEvent();
                viewCore = null;
            }
        }
    }
}
