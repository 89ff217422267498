/*
 * Sends the enemy on foot toward a heard position once, then hands over to LookAround when it is
 * within NearDistance horizontally.
 */
using UnityEngine;

/// <summary>
/// EnemyEnum.GoToNoisyPosition: walks to where a footstep was heard, then looks around.
/// </summary>
public class GoToNoisyPosition : EnemySingleBehavior
{
    const float NearDistance = 1f;

    public GoToNoisyPosition(int _behavNum, EnemyComponentData _data) : base(_behavNum, _data) { }

    public int Main(Vector3 noisyPosition)
    {
        if (isFirstCall)
        {
            animator.SetTrigger("ToWalk");
            methods.MoveTo(noisyPosition, statusOut.WalkSpeed);
        }
        // Checked from the first call on, ignoring height; e.g. a noise 0.8 away horizontally
        // switches to LookAround at once.
        if (methods.DistanceTo(noisyPosition) <= NearDistance)
        {
            return (int)EnemyEnum.LookAround;
        }
        return behavNum;
    }

    /// <summary>
    /// Halts the agent that MoveTo set going.
    /// </summary>
    public void Finally()
    {
        methods.Stop();
    }
}
