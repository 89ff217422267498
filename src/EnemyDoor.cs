/*
 * Keeps the door closed while enemies it spawned are alive and opens it once all are gone. Enemies
 * are created at each configured transform on Start when SpawnOnAwake is set, or through
 * RespawnEnemies.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class EnemyDoor : Door
{
    [SerializeField]
    bool SpawnOnAwake;
    [SerializeField]
    List<GameObjectWithTransformObj> objList = new List<GameObjectWithTransformObj>();

    /// <summary>
    /// Destroyed entries compare equal to null through Unity's overloaded ==, which JudgeAlive
    /// relies on.
    /// </summary>
    List<GameObject> enemyList = new List<GameObject>();

    // Use this for initialization
    public override void Start()
    {
        base.Start();
        if (SpawnOnAwake)
        {
            SpawnEnemies();
        }
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
        JudgeAlive();
        // Because base.Update runs before isOpen is set here, the door's tween starts one frame
        // after the enemy count changes.
        if (IsEnemyCleared())
        {
            // With no spawn on start and no respawn yet, the list is empty, so the door opens at
            // once.
            OpenDoor();
        }
        else
        {
            CloseDoor();
        }
    }

    void SpawnEnemies()
    {
        foreach(var obj in objList)
        {
            var res = Instantiate(obj.obj, obj.transformObj.transform.position, obj.transformObj.transform.rotation);
            enemyList.Add(res);
        }
    }

    void ClearEnemies()
    {
        foreach(var enemy in enemyList)
        {
            Destroy(enemy);
        }
        enemyList.Clear();
    }


    public void RespawnEnemies()
    {
        // Existing enemies are destroyed first so the list holds only the new set.
        ClearEnemies();
        SpawnEnemies();
    }

    void JudgeAlive()
    {
        for(int i=0;i<enemyList.Count;i++)
        {
            if (enemyList[i] == null)
            {
                enemyList.Remove(enemyList[i]);
            }
        }
    }

    bool IsEnemyCleared()
    {
        return enemyList.Count == 0;
    }
}
