using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

/// <summary>
/// The character's context prompts, one EventValues each. While a prompt is up its button is taken
/// from its usual use; pressing it starts the prompt's behaviour with the prompt's target. A
/// prompt taken down gives its button back a frame later, so the press that started the event
/// does not reach the controller too.
/// </summary>
public class PlayerInputEvent : MonoBehaviour
{
    Dictionary<EventId, EventValues> events = new Dictionary<EventId, EventValues>();
    PlayerInput input;
    PlayerBehavController behavCon;

    void Awake()
    {
        input = GetComponentInParent<PlayerInput>();
        behavCon = GetComponent<PlayerBehavController>();
    }

    public bool Contains(EventId id)
    {
        return events.ContainsKey(id);
    }

    public void SetEvent(EventId id, GameObject target)
    {
        SetEvent(id, target, Vector3.zero);
    }

    /// <summary>
    /// Puts the prompt up (replacing one with the same id) and locks its button to this script.
    /// </summary>
    /// <param name="direction">The stick direction a coop jump leaps along.</param>
    public void SetEvent(EventId id, GameObject target, Vector3 direction)
    {
        EventValues old;
        if (events.TryGetValue(id, out old))
        {
            old.dispose.Dispose();
            events.Remove(id);
        }
        InputEnum button = ButtonOf(id);
        input.LockOrUnLock(this, button, true);
        var values = new EventValues
        {
            id = id,
            expressNameToUI = BehaviorOf(id),
            // Runs a frame after the dispose; a prompt set again by then keeps the button.
            UnLockMethodAtDispose = _ =>
            {
                if (!events.ContainsKey(id))
                {
                    input.LockOrUnLock(this, button, false);
                }
            }
        };
        values.dispose = this.UpdateAsObservable()
            .Where(_ => input.TryGetInput<bool>(this, button))
            .Take(1)
            .Subscribe(_ => Run(id, target, direction));
        events.Add(id, values);
    }

    /// <summary>
    /// Takes the prompt down, if it is up.
    /// </summary>
    public void DisposeEvent(EventId id)
    {
        EventValues values;
        if (!events.TryGetValue(id, out values))
        {
            return;
        }
        values.dispose.Dispose();
        events.Remove(id);
        Observable.TimerFrame(1).Subscribe(values.UnLockMethodAtDispose);
    }

    public void DisposeAll()
    {
        foreach (var id in new List<EventId>(events.Keys))
        {
            DisposeEvent(id);
        }
    }

    /// <summary>
    /// Attack (on an enemy core) and Assassinate assassinate the target, Strip strips it, and Coop
    /// leaps off the target partner, who braces for it.
    /// </summary>
    void Run(EventId id, GameObject target, Vector3 direction)
    {
        if (id == EventId.Coop)
        {
            behavCon.SetBehavior("CoopJump", direction);
            target.GetComponent<PlayerBehavController>().SetBehavior("CoopStance", gameObject);
            return;
        }
        behavCon.SetBehavior(BehaviorOf(id), target);
    }

    static InputEnum ButtonOf(EventId id)
    {
        switch (id)
        {
            case EventId.Attack:
                return InputEnum.IsAttack;
            case EventId.Assassinate:
                return InputEnum.IsAssassinate;
            case EventId.Strip:
                return InputEnum.IsStrip;
            default:
                return InputEnum.IsCoop;
        }
    }

    static string BehaviorOf(EventId id)
    {
        switch (id)
        {
            case EventId.Strip:
                return "Strip";
            case EventId.Coop:
                return "CoopJump";
            default:
                return "Assassinate";
        }
    }
}
