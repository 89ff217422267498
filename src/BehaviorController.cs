/*
 * Drives a sibling Behaviors component by calling one of its methods by name every frame. The
 * string form of that method's return value names the behavior for the next frame. When the name
 * changes, the controller switches behaviors and resets the Behaviors flags; otherwise it only
 * clears isFirstCall. Names must first be registered with SetMethodData. SetBehavior falls back to
 * "Normal" and clears the current behavior when a name is not registered, and from then on no
 * behavior is called until a later SetBehavior succeeds.
 */
using Utility;
using System.Collections.Generic;
using UnityEngine;

public class BehaviorController : MonoBehaviour
{
    protected string currentBehav_str;
    protected Behaviors behavScript;

    /// <summary>
    /// Null means nothing is invoked in Update; it is set only through SetBehavior.
    /// </summary>
    protected BehaviorMethodData CurrentBehavior;
    protected Dictionary<string, BehaviorMethodData> behavStr_toMethodData =new Dictionary<string, BehaviorMethodData>();

    public string CurrentBehav_str { get { return currentBehav_str; } }

    protected virtual void Awake()
    {
        behavScript = GetComponent<Behaviors>();
    }

    protected virtual void Start()
    {
        currentBehav_str = "Normal";
    }

    protected virtual void Update()
    {
        CallBehaviors();
    }

    // 振る舞いを呼ぶ
    public virtual void CallBehaviors()
    {
        if (CurrentBehavior != null)
        {
            var returnvalue = MethodManagement.MethodInvoke(behavScript, CurrentBehavior.name, CurrentBehavior.param);
            var newBehav_str = returnvalue.ToString();
            CheckBehavior(newBehav_str);
        }
    }


    protected virtual void CheckBehavior(string newBehav_str)
    {
        if (currentBehav_str != newBehav_str)
        {
            // The literal null binds to the params array itself, so a behavior reached by
            // switching runs with param set to null rather than an array holding null.
            SetBehavior(newBehav_str, null);
        }
        else
        {
            // Staying in the same behavior marks later calls as continuations, so the behavior's
            // first-call setup runs once.
            behavScript.isFirstCall = false;
        }
    }

    public virtual bool SetBehavior(string behaviorName, params object[] param)
    {
        if (behaviorName != null && IsActiveBehaviorName(behaviorName))
        {
            // The registration check above guarantees the key exists, so CurrentBehavior is never
            // left null here.
            behavStr_toMethodData.TryGetValue(behaviorName, out CurrentBehavior);
            CurrentBehavior.param = param;
            // Flags reset only on a real change; setting the current behavior again just replaces
            // its parameters.
            if(currentBehav_str != behaviorName)
            {
                InitializeFlags();
            }
            
            currentBehav_str = behaviorName;
            return true;
        }
        currentBehav_str = "Normal";
        CurrentBehavior = null;
        return false;
    }

    //どういう振る舞いをコントローラーが受け持っているかを取得
    public string GetPlayerState()
    { return currentBehav_str; }

    public void SetMethodData(string key,string methodName)
    {
        // Dictionary.Add throws if the key is already registered, so each behavior name can be
        // registered once.
        behavStr_toMethodData.Add(key, new BehaviorMethodData(methodName,null));
    }

    public void SetMethodData(string methodName)
    {
        SetMethodData(methodName,methodName);
    }

    /// <summary>
    /// Linear scan over the keys, equivalent to a key lookup; it is true if any registered key
    /// equals name.
    /// </summary>
    bool IsActiveBehaviorName(string name)
    {
        bool isActive = false;
        foreach(string behav in behavStr_toMethodData.Keys)
        {
            if(name == behav)
            {
                isActive = true;
            }
        }

        return isActive;
    }

    protected virtual void InitializeFlags()
    {
        behavScript.isFirstCall = true;
        behavScript.isFinish = false;
        behavScript.isFinally = false;
    }


    // 振る舞い情報クラス ( 呼び出しメソッド名 & 引数 )
    public class BehaviorMethodData
    {
        public BehaviorMethodData(string n, object[] p)
        {
            name = n;
            param = p;
        }

        public string name { get; set; }
        public object[] param { get; set; }
    }
}
