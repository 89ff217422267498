using UnityEngine;

/// <summary>
/// EnemyEnum.LookPlayerTransform: after a hit, turns to the player that hit it, then runs
/// afterBehavs[0] (the wolf's howl); an enemy that was already chasing goes on with afterBehavs[1]
/// (the chase).
/// </summary>
public class LookPlayerTransform : EnemySingleBehavior
{
    int[] afterBehavs;

    public LookPlayerTransform(int _behavNum, EnemyComponentData _data, int[] _afterBehavs) : base(_behavNum, _data)
    {
        afterBehavs = _afterBehavs;
    }

    public int Main()
    {
        if (isFirstCall)
        {
            methods.Stop();
            methods.UpdateTarget();
        }
        if (methods.Slerp(methods.AngleTo(target.transform.position)))
        {
            var next = canChase ? afterBehavs[1] : afterBehavs[0];
            canChase = true;
            return next;
        }
        return behavNum;
    }

    public void Finally() { }
}
