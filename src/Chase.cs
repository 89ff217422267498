using UnityEngine;

/// <summary>
/// EnemyEnum.Chase: runs after the target at DashSpeed until within distance and facing it, then
/// nextBehav (the wolf's bite).
/// </summary>
public class Chase : EnemySingleBehavior
{
    float distance;
    int nextBehav;

    public Chase(float _distance, int _nextBehav, int _behavNum, EnemyComponentData _data) : base(_behavNum, _data)
    {
        distance = _distance;
        nextBehav = _nextBehav;
    }

    public int Main()
    {
        if (isFirstCall)
        {
            methods.UpdateTarget();
            animator.SetTrigger("ToRun");
        }
        var targetPosition = target.transform.position;
        var isFacing = methods.Slerp(methods.AngleTo(targetPosition));
        if (methods.DistanceTo(targetPosition) > distance)
        {
            methods.MoveTo(targetPosition, statusOut.DashSpeed);
            return behavNum;
        }
        // Close enough: it stops and moves on once it faces the target.
        methods.Stop();
        return isFacing ? nextBehav : behavNum;
    }

    public void Finally()
    {
        methods.Stop();
    }
}
