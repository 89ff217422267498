/*
 * Halts the enemy and plays the look-around clip once, then counts ANIMATIONSECOND_LOOKAROUND
 * seconds from that first call before returning Normal.
 */
using UnityEngine;

/// <summary>
/// EnemyEnum.LookAround: stands looking around for ANIMATIONSECOND_LOOKAROUND, then back to Normal.
/// </summary>
public class LookAround : EnemySingleBehavior
{
    float startTime;

    public LookAround(int _behavNum, EnemyComponentData _data) : base(_behavNum, _data) { }

    public int Main()
    {
        if (isFirstCall)
        {
            methods.Stop();
            animator.SetTrigger("ToLookAround");
            startTime = Time.time;
        }
        else if (Time.time - startTime >= Const.EnemyC.ANIMATIONSECOND_LOOKAROUND)
        {
            // The time check is skipped on the first call, so at least one frame of LookAround
            // always passes.
            return (int)EnemyEnum.Normal;
        }
        return behavNum;
    }

    public void Finally() { }
}
