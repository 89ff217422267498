using UnityEngine;

/// <summary>
/// EnemyEnum.LookPlayerTransform: after a hit, turns to the player that hit it, then goes on with
/// afterBehavs in order: the first runs next and leads on to the rest (the wolf's howl, then its chase).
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
            return afterBehavs[0];
        }
        return behavNum;
    }

    public void Finally() { }
}
