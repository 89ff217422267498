using UnityEngine;

/// <summary>
/// EnemyEnum.Chase: runs after the target at DashSpeed until within distance, then nextBehav (the
/// wolf's bite).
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
        if (methods.DistanceTo(targetPosition) <= distance)
        {
            return nextBehav;
        }
        methods.MoveTo(targetPosition, statusOut.DashSpeed);
        methods.Slerp(methods.AngleTo(targetPosition));
        return behavNum;
    }

    public void Finally()
    {
        methods.Stop();
    }
}
