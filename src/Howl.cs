/*
 * Stops the enemy, picks its target, starts the howl and alerts nearby enemies once on the first
 * call. Afterwards it keeps turning toward the target until the howl time has passed, then returns
 * Chase.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// WolfEnum.Howl: howls at the target for ANIMATIONSECOND_HOWL; every enemy with one of the tags within
/// range hears it (ICanListenHowl) and comes. Then the chase.
/// </summary>
public class Howl : EnemySingleBehavior
{
    string[] tags;
    float range;
    float startTime;

    public Howl(int _behavNum, EnemyComponentData _data, string[] _tags, float _range) : base(_behavNum, _data)
    {
        tags = _tags;
        range = _range;
    }

    public int Main()
    {
        if (isFirstCall)
        {
            methods.Stop();
            methods.UpdateTarget();
            animator.SetTrigger("ToHowl");
            startTime = Time.time;
            CallOthers();
        }
        else if (Time.time - startTime >= Const.WolfC.ANIMATIONSECOND_HOWL)
        {
            return (int)EnemyEnum.Chase;
        }
        // Also runs on the first call, right after UpdateTarget. Chase does not wait for the turn
        // to finish.
        methods.Slerp(methods.AngleTo(target.transform.position));
        return behavNum;
    }

    public void Finally() { }

    void CallOthers()
    {
        var howler = aiScript.gameObject;
        foreach (var tag in tags)
        {
            foreach (var other in GameObject.FindGameObjectsWithTag(tag))
            {
                // The howler is skipped even if it carries one of the tags. Range is compared with
                // the full 3D distance, height included.
                if (other != howler && (other.transform.position - transform.position).magnitude <= range)
                {
                    // Tagged objects without an ICanListenHowl handler are passed over by
                    // ExecuteEvents.
                    ExecuteEvents.Execute<ICanListenHowl>(other, null, (listener, _) => listener.ListenHowlProcess(howler, target));
                }
            }
        }
    }
}
