using UnityEngine;

/// <summary>
/// The enemy's rigid body driver: applies the moveDirection, force and forceMode its behaviours set
/// (through EnemyComponentData.rigidScript) each physics step.
/// </summary>
public class EnemyBehaviors : Behaviors
{
    /// <summary>
    /// True: sideways velocity is cleared each step (the normal case); false: the body keeps it, e.g.
    /// while the bite's root motion carries the enemy.
    /// </summary>
    public void SetVelocityZero(bool isZero)
    {
        isSetVelocityZero = isZero;
    }
}
