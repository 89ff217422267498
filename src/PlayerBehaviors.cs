/*
 * Holds one Behavior object per player action and runs them by name for PlayerBehavController.
 * Start bundles the player's components into a PlayerComponentData, builds the name-to-behavior
 * dictionary from it and registers those names with the controller. The dictionary must therefore
 * exist before any CallBehavior or CallFinally. CallBehavior chooses Initiate, Process or Finish
 * from the isFirstCall and isFinish flags and invokes it by name. It then copies the movement
 * values left in the shared RigidDatas into the inherited fields. Animation events call ThrowItem,
 * CreateComboEvent and CreateAttackCollider, which act on the behavior run last.
 */
using System;
using Utility;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using System.Linq;
using DG.Tweening;

/// <summary>
/// Component references handed to each behavior constructor. rigidDatas is the same instance that
/// PlayerBehaviors reads and resets after every behavior call.
/// </summary>
public class PlayerComponentData
{
    public PlayerCollider pCol;
    public Transform trans;
    public Animator anim;
    public PlayerCamera cam;
    public Rigidbody rigid;
    public PlayerStatusOut statusOut;
    public PlayerInput input;
    public PlayerBehaviors parentScript;
    public PlayerBehavController behavCon;
    public RigidDatas rigidDatas;
    public PlayerScriptableObjects scriptableObjects;
}

/// <summary>
/// プレイヤーのアクションを管理するクラス
/// </summary>
public class PlayerBehaviors : Behaviors
{
    #region インスペクタからセットする物
    public GameObject rightHand;
    public GameObject swordTip;
    #endregion

    #region 宣言
    /// <summary>
    /// Start sets this false, and PlayerController ignores damage once it is true.
    /// </summary>
    [NonSerialized]
    public bool isDied;

    /// <summary>
    /// プレイヤーの入力を管理するクラス
    /// </summary>
    private PlayerInput input;

    /// <summary>
    /// 自作したRigidbodyのデータ群
    /// </summary>
    private RigidDatas rigidDatas;

    /// <summary>
    /// 各アクションの始まりを受け取り、終了を送信するクラスを格納する辞書
    /// </summary>
    private Dictionary<string, Behavior> behavNameToBehavScript;

    /// <summary>
    /// Set from outside through SetStatusIn; Update reads its gauge level every frame.
    /// </summary>
    private PlayerStatusIn statusIn;

    private PlayerCollider pCollider;

    /// <summary>
    /// Name and object of the behavior last run by CallBehavior. The animation-event methods act on
    /// this behavior.
    /// </summary>
    private string currentBehaviorName;

    private Behavior currentBehavior;
    #endregion

    #region Unityメソッド
    protected override void Awake()
    {
        base.Awake();
        // Found among the parent's children; CreateComboEvent subscribes to its attack stream.
        input = transform.parent.GetComponentInChildren<PlayerInput>();
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        PlayerComponentData componentData = InitiateComponents();
        SetBehaviorsToDictionary(componentData);
        // Registration must follow dictionary creation, since the controller takes its behavior
        // names from the dictionary keys.
        GetComponent<PlayerBehavController>().SetMethodDatas(behavNameToBehavScript.Keys);
        isDied = false;
    }
    #endregion

    #region コンポーネント初期化
    private PlayerComponentData InitiateComponents()
    {
        rigidDatas = new RigidDatas();
        // Starts true. ReadRigidValues copies this flag on every call, unlike the other RigidDatas
        // fields.
        rigidDatas.isSetVelocityZero = true;
        Player player = GetComponentInParent<Player>();

        PlayerComponentData componentData = new PlayerComponentData
        {
            anim = animator,
            behavCon = GetComponent<PlayerBehavController>(),
            cam = player.GetComponentInChildren<PlayerCamera>(),
            input = GetComponentInParent<PlayerInput>(),
            parentScript = this,
            pCol = GetComponent<PlayerCollider>(),
            rigid = GetComponent<Rigidbody>(),
            rigidDatas = rigidDatas,
            statusOut = player.statusOut,
            trans = transform,
            scriptableObjects = player.scriptableObjects
        };
        Debug.LogWarning(TagUtility.getChildTagName(tag) + ": camera: " + componentData.cam);

        return componentData;
    }

    /// <summary>
    /// 各操作クラスをインスタンス化し
    /// behavNameToBehavScript辞書に格納する
    /// </summary>
    /// <param name="componentData">各コンポーネントを持つクラス</param>
    private void SetBehaviorsToDictionary(PlayerComponentData componentData)
    {
        // One MoveMethods and one Attack are shared. Jump, CoopJump and Roll receive the same
        // Attack instance, and Move, Jump and CoopJump the same MoveMethods.
        MoveMethods moveMethods = new MoveMethods(componentData);
        Attack attack = new Attack(componentData, rightHand, swordTip, statusIn);
        // The keys are the behavior names used by the controllers. Normal has no entry, which
        // CallFinally tolerates but CallBehavior does not.
        behavNameToBehavScript = new Dictionary<string, Behavior>
            {
                {"Attack", attack}, {"Jump", new Jump(componentData, moveMethods, attack)},
                {"Roll", new Roll(componentData, attack)}, {"Move", new Move(componentData, moveMethods)},
                {"Climb", new Climb(componentData)},
                {"Assassinate", new Assassinate(componentData)},
                {"Strip", new Strip(componentData)},
                {"UseItem", new UseOrThrowItem(componentData, GetComponent<CapsuleCollider>())},
                {"Damaged", new Damaged(componentData)},
                {"CoopJump", new CoopJump(componentData, moveMethods, attack)},
                {"CoopStance", new CoopStance(componentData)},
                {"Die", new PlayerDie(componentData)},
            };
    }
    #endregion


    /// <summary>
    /// ステータスから受け取った情報を格納している変数を
    /// 各種動作管理クラスに渡す
    /// </summary>
    protected override void Update()
    {
        base.Update();
        // The gauge level is capped at 3 for the animator; for example, level 5 becomes 3, and
        // lower values pass unchanged.
        int magicLevel = (int)statusIn.GaugeLevel;
        if (magicLevel > 3)
        {
            magicLevel = 3;
        }
        animator.SetInteger("MagicLevel", magicLevel);
    }

    /// <summary>
    /// PlayerStatusInクラスのインスタンスを渡す
    /// </summary>
    /// <param name="_statusIn">PlayerStatusInのインスタンスのコピー</param>
    public void SetStatusIn(PlayerStatusIn _statusIn)
    {
        statusIn = _statusIn;
    }

    public string CallBehavior(string behavName, object[] args)
    {
        Behavior behavScript;
        if (behavNameToBehavScript.TryGetValue(behavName, out behavScript))
        {
            // Records the name and object before running, so the animation-event methods later act
            // on this behavior.
            currentBehaviorName = behavName;
            currentBehavior = behavScript;
            string returnName = Behavior(behavScript, args);
            // Movement values are pulled after every call, whether or not the state changes.
            ReadRigidValues();
            return returnName;
        }
        else
        {
            // Unknown names throw instead of returning a name.
            throw new NullReferenceException();
        }
    }

    public void CallFinally(string behavName, params object[] args)
    {
        Behavior behavScript;
        if (behavNameToBehavScript.TryGetValue(behavName, out behavScript))
        {
            // Finally is invoked by method name with the given arguments.
            MethodManagement.MethodInvoke(behavScript, "Finally", args);
        }
        else if (behavName != "Normal")
        {
            Debug.LogWarning("behavName: " + behavName);
            throw new NullReferenceException();
        }
    }

    /// <summary>
    /// 各アクション管理クラスへメソッドを送信し
    /// 次に実行する状態名を返す
    /// </summary>
    /// <param name="behavScript">処理を実行するクラス</param>
    /// <param name="args">InitiateとProcessに渡す引数</param>
    /// <returns>次に実行するメソッド名</returns>
    private string Behavior(Behavior behavScript, object[] args)
    {
        string methodName = "Process";
        // The first call runs Initiate, later calls run Process, and Finish runs once isFinish is
        // set. isFirstCall takes precedence over isFinish.
        if (isFirstCall)
        {
            methodName = "Initiate";
        }
        else if (isFinish)
        {
            methodName = "Finish";
        }

        // おそらくFinishは来ない
        string tmpReturn
            = (string)MethodManagement.MethodInvoke(behavScript,
            methodName, args);

        // A Finish call's return value is passed through unchanged, even when it is null.
        if (isFinish)
        {
            return tmpReturn;
        }
        // An Initiate or Process returning "Finish" only sets isFinish and keeps the current name,
        // so the next call runs Finish. A null return also means stay.
        if (tmpReturn == "Finish")
        {
            isFinish = true;
        }
        else if (tmpReturn != null)
        {
            return tmpReturn;
        }

        return currentBehaviorName;
    }


    /// <summary>
    /// リジッドのオブジェクトから値を引っ張ってくる
    /// </summary>
    private void ReadRigidValues()
    {
        // Zero vectors and ForceMode.Force mean no new value, so the inherited field keeps its
        // previous value.
        if (rigidDatas.moveDirection != Vector3.zero)
        {
            moveDirection = rigidDatas.moveDirection;
        }

        if (rigidDatas.force != Vector3.zero)
        {
            force = rigidDatas.force;
        }

        if (rigidDatas.forceMode != ForceMode.Force)
        {
            forceMode = rigidDatas.forceMode;
        }

        isSetVelocityZero = rigidDatas.isSetVelocityZero;

        // Resetting to these markers after reading ensures each written value is read only once.
        rigidDatas.moveDirection = Vector3.zero;
        rigidDatas.force = Vector3.zero;
        rigidDatas.forceMode = ForceMode.Force;

    }

    #region アニメーションのトリガー(メソッド名変更不可)
    /// <summary>
    /// アイテムを投げるアニメーション再生時に
    /// 各持ち物クラスにアイテム投げを要請する
    /// </summary>
    /// <param name="item">投げるアイテムの変数</param>
    public void ThrowItem(GameObject item)
    {
        Behavior u_o_b;
        // Forwards to the UseItem behavior and does nothing if that entry is missing.
        if (behavNameToBehavScript.TryGetValue("UseItem", out u_o_b))
        {
            ((UseOrThrowItem)u_o_b).ThrowItem(item);
        }
    }

    /// <summary>
    /// アニメーションの血痕トリガーに合わせて
    /// 攻撃モーションの終了を受け付けるオブジェクトを作成する
    /// </summary>
    public void CreateComboEvent()
    {
        PlayerBehavController behavCon = GetComponent<PlayerBehavController>();


        // Takes only the next attack press after this event and runs ComboExe for it. The
        // subscription is handed to the current behavior's ComboEventDispose.
        GetCurrentBehavScript().ComboEventDispose = input.AttackAsObservable.Take(1)
            .Subscribe(p => behavCon.ComboExe());
    }

    /// <summary>
    /// アニメーション再生時に攻撃コライダーを作成する
    /// </summary>
    public void CreateAttackCollider()
    {
        // Only the Attack behavior spawns a collider; under any other behavior the event has no
        // effect.
        Attack att = GetCurrentBehavScript() as Attack;
        if (att != null)
        {
            att.InstantiateCollider();
        }
    }

    private PlayerBehavior GetCurrentBehavScript()
    {
        // First throws when no entry matches currentBehaviorName, for example before any
        // CallBehavior. The cast requires the entry to be a PlayerBehavior.
        return (PlayerBehavior)behavNameToBehavScript.Where(p => p.Key == currentBehaviorName)
            .Select(p => p.Value).First();
    }
    #endregion
}

/// <summary>
/// An empty Behaviors subclass whose only effect is to require a PlayerCollider on its object.
/// </summary>
[RequireComponent(typeof(PlayerCollider))]
public class PlayerBehaviorsBeforeChange : Behaviors
{

}
