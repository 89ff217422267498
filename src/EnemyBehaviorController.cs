using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the enemy's behaviours by number: each frame the current behaviour works with its arguments and
/// returns the number to run next (its own number keeps it running). Unlike BehaviorController it is
/// keyed by int; an unregistered number falls back to Normal as BehaviorController falls back for names.
/// </summary>
public class EnemyBehaviorController : MonoBehaviour
{
    Dictionary<int, EnemyBehavior> behaviors = new Dictionary<int, EnemyBehavior>();
    EnemyBehavior currentBehavior;
    int currentBehav_int = (int)EnemyEnum.Normal;
    object[] args;

    public int CurrentBehav_int
    {
        get { return currentBehav_int; }
    }

    void Update()
    {
        if (currentBehavior == null)
        {
            return;
        }
        var working = currentBehavior;
        int next = working.Work(args);
        // A behaviour set from outside during Work (a howl heard, a hit) wins over the returned number.
        if (working == currentBehavior && next != currentBehav_int)
        {
            // The arguments are handed on along the chain, e.g. the seen player from the howl to the bite.
            Switch(next, args);
        }
    }

    public void Add(int behavNum, EnemyBehavior behavior)
    {
        behaviors.Add(behavNum, behavior);
    }

    /// <summary>
    /// Cleans up the current behaviour; behavNum, with args, is the one that works from then on.
    /// </summary>
    public void SetBehavior(int behavNum, params object[] args)
    {
        Switch(behavNum, args);
    }

    /// <summary>
    /// Starts a new chain with behavNum (the enemy's first move on discovering a player): args reach
    /// every behaviour the chain returns to.
    /// </summary>
    public void CallBehavAsFirst(int behavNum, params object[] args)
    {
        SetBehavior(behavNum, args);
    }

    public string GetCurrentBehaviorName()
    {
        return currentBehavior == null ? "None" : currentBehavior.GetType().Name;
    }

    /// <summary>
    /// From EnemyStateMachine when an animation state has played: the current behaviour may move on.
    /// </summary>
    public void ToNext()
    {
        if (currentBehavior != null)
        {
            currentBehavior.ToNext();
        }
    }

    void Switch(int behavNum, object[] newArgs)
    {
        // A dying enemy stays dying.
        if (currentBehav_int == (int)EnemyEnum.Die)
        {
            return;
        }
        if (currentBehavior != null)
        {
            currentBehavior.CleanUp(args);
        }
        if (!behaviors.ContainsKey(behavNum))
        {
            behavNum = (int)EnemyEnum.Normal;
        }
        currentBehav_int = behavNum;
        currentBehavior = behaviors[behavNum];
        args = newArgs;
    }
}
