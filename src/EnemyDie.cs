using UnityEngine;

/// <summary>
/// EnemyEnum.Die: plays the death for ANIMATIONSECOND_DIE, then the enemy is removed. The fox is the
/// boss: its death clears the game.
/// </summary>
public class EnemyDie : EnemySingleBehavior
{
    float startTime;

    public EnemyDie(int _behavNum, EnemyComponentData _data) : base(_behavNum, _data) { }

    public int Main()
    {
        if (isFirstCall)
        {
            methods.Stop();
            animator.SetTrigger("ToDie");
            startTime = Time.time;
        }
        else if (Time.time - startTime >= Const.EnemyC.ANIMATIONSECOND_DIE)
        {
            if (aiScript is Fox)
            {
                GameManager.GameClear();
            }
            Object.Destroy(aiScript.gameObject);
        }
        return behavNum;
    }

    public void Finally() { }
}
