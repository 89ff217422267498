using UnityEngine;

/// <summary>
/// Rigid body driver of a patrolling enemy, plus its patrol animations: at each waypoint it looks
/// around (the clip's SetLookAroundFinish event lets Patrol turn to the next point), then walks on.
/// </summary>
public class EnemyAddons : EnemyBehaviors
{
    Patrol patrol;
    EnemyBehaviorController behavCon;
    bool isLookingAround;

    protected override void Start()
    {
        base.Start();
        patrol = GetComponent<Patrol>();
        behavCon = GetComponent<EnemyBehaviorController>();
    }

    protected override void Update()
    {
        base.Update();
        if (behavCon.CurrentBehav_int != (int)EnemyEnum.Normal)
        {
            isLookingAround = false;
            return;
        }
        if (patrol.IsReturning && !isLookingAround)
        {
            animator.SetTrigger("ToLookAround");
            isLookingAround = true;
        }
        else if (!patrol.IsReturning && isLookingAround)
        {
            animator.SetTrigger("ToWalk");
            isLookingAround = false;
        }
    }
}
