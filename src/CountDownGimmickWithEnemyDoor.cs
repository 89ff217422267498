/*
 * On the start of a countdown, this variant also clears and respawns the enemies of each linked
 * EnemyDoor.
 */
using UnityEngine;

public class CountDownGimmickWithEnemyDoor : CountDownGimmickHandler
{
    [SerializeField]
    EnemyDoor[] enemDoors;

    protected override void OnEndCountDown()
    {
        base.OnEndCountDown();
    }

    protected override void OnStartCountDown()
    {
        base.OnStartCountDown();
        foreach(var enemDoor in enemDoors)
        {
            enemDoor.RespawnEnemies();
        }
    }
}
