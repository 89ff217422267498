/*
 * Gives enemy behaviors shared state through one EnemyComponentData. Its properties read and write
 * that data, so every behavior built on the same instance sees the same target, flags and movement
 * values. Work runs a step and returns an int. CleanUp calls the subclass's CallFinally and then
 * resets isFirstCall and isFinish. EnemyMultipleBehavior calls its own Pre, Main or End method by
 * the current state's name. When that call changes the state, it runs the "<old state>_Finally"
 * method and resets the flags.
 */
using UnityEngine;


public abstract class EnemyBehavior
{
    protected int behavNum;
    /// <summary>
    /// Private, so subclasses reach the shared fields only through the properties below.
    /// </summary>
    private EnemyComponentData data;
    protected Animator animator;
    protected NavController navCon;
    protected Transform transform;
    protected EnemyBehaviorController behavCon;
    protected EnemyStatusOut statusOut;
    protected EnemyGeneralMethods methods;
    protected Enemy aiScript;

    // ビヘイビア側のWorkが呼ばないといけないメソッド。
    protected abstract void CallFinally(object[] param);

    // その振る舞いの開始に相当する行動がとられたかどうか。
    protected bool isFirstCall;
    // その振る舞いの順序が完了したかどうか。
    protected bool isFinish;

    public abstract int Work(params object[] args);

    /// <summary>
    /// The component references are copied once here, so later replacements in data are not seen;
    /// canChase, canFalter, target and the movement properties read through data on every access.
    /// </summary>
    public EnemyBehavior(int _behavNum, EnemyComponentData _data)
    {
        behavNum = _behavNum;
        data = _data;
        animator = data.animator;
        navCon = data.navCon;
        transform = data.transform;
        behavCon = data.behavCon;
        statusOut = data.statusOut;
        methods = data.methods;
        aiScript = data.aiScript;
        isFirstCall = true;
        isFinish = false;
    }

    // プレイヤーを追跡する行動がとれるかどうか
    protected bool canChase { get { return data.canChase; } set { data.canChase = value; } } //追従可能（視界状態）かどうかのフラグ
                                                                                             // プレイヤーから力を受けたときに怯む行動を許可するか。
    protected bool canFalter { get { return data.canFalter; } set { data.canFalter = value; } }

    protected GameObject target { get { return data.target; } set { data.target = value; } } //追従目標
    /// <summary>
    /// These go through data.rigidScript, so it must be assigned before any of them is used.
    /// </summary>
    protected Vector3 moveDirection { get { return data.rigidScript.moveDirection; } set { data.rigidScript.moveDirection = value; } }          //進行方向ベクトル
    protected Vector3 force { get { return data.rigidScript.force; } set { data.rigidScript.force = value; } }            //力
    protected ForceMode forceMode { get { return data.rigidScript.forceMode; } set { data.rigidScript.forceMode = value; } }    //力のかけ方


    public void ToNext()
    {
        isFinish = true;
    }

    public virtual void CleanUp(object[] param)
    {
        // CallFinally runs before the flags reset, so finally methods still see the old
        // isFirstCall and isFinish.
        CallFinally(param);
        isFirstCall = true;
        isFinish = false;
    }

}

public class EnemyComponentData
{
    public Animator animator = null;
    public NavController navCon = null;
    public GameObject target = null;
    public GameObject nextTarget = null;
    public Transform transform = null;
    public EnemyBehaviorController behavCon = null;
    public EnemyStatusOut statusOut = null;
    public EnemyGeneralMethods methods = null;
    public Enemy aiScript = null;
    public EnemyBehaviors rigidScript = null;
    public bool canChase = false;                           //追従可能（視界状態）かどうかのフラグ
    public bool canFalter = false;
}

// PreとMainとEndをselfで自動的にcallしてくれる仕組み。
// EnemyMultipleBehavior.Preがセットされると自動でself.PreがCallされる。
// Preで終了した場合はMainがセットされて終了時にMain。 Mainでは以下略。
// 戻り値はそのまま返す。
public class EnemyMultipleBehavior : EnemyBehavior
{
    public enum State { Pre, Main, End }
    /// <summary>
    /// The invoked Pre, Main or End method changes state to move on; beforeState keeps the value
    /// from before the call so the change can be detected.
    /// </summary>
    protected State state;
    protected State beforeState;

    public EnemyMultipleBehavior(int _behavNum, EnemyComponentData data) : base(_behavNum, data)
    {
        state = State.Pre;
    }

    public override int Work(params object[] param)
    {
        beforeState = state;

        if (aiScript.tag == "Enemy/Fox")
        {
            Debug.Log("state: "+state);
        }

        // The invoked method must be named exactly as the state and must return a boxed int,
        // because the cast unboxes it.
        var returnValue = (int)Utility.MethodManagement.MethodInvoke(this, state.ToString(), param);

        CheckChange(returnValue, param);
        return returnValue;
    }

    void CheckChange(int returnValue, object[] param)
    {

        // Example: Pre sets state to Main, so Pre_Finally runs and the flags reset, and the next
        // Work calls Main with isFirstCall true; base.CleanUp is used so state is not forced back
        // to Pre.
        if (beforeState != state)
        {
            base.CleanUp(param);
        }
        else
        {
            isFirstCall = false;
        }
    }

    protected override void CallFinally(object[] param)
    {
        // Using beforeState finalizes the state that was running, not the one just entered.
        Utility.MethodManagement.MethodInvoke(this, beforeState.ToString() + "_Finally", param);
    }

    /// <summary>
    /// An outside cleanup finalizes the state captured by the last Work and restarts the sequence
    /// at Pre.
    /// </summary>
    public override void CleanUp(object[] param)
    {
        base.CleanUp(param);
        state = State.Pre;
    }
}
