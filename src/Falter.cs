using UnityEngine;

/// <summary>
/// EnemyEnum.Damaged: the enemy falters until its falter animation has played, then turns on the
/// attacker (EnemyEnum.LookPlayerTransform; an enemy without one goes back to Normal).
/// </summary>
public class Falter : EnemySingleBehavior
{
    public Falter(int _behavNum, EnemyComponentData _data) : base(_behavNum, _data) { }

    public int Main()
    {
        if (isFirstCall)
        {
            methods.Stop();
            animator.SetTrigger("ToFalter");
        }
        else if (isFinish)
        {
            return (int)EnemyEnum.LookPlayerTransform;
        }
        return behavNum;
    }

    public void Finally() { }
}
