using UnityEngine;
using UnityEngine.AI;
using Utility;

/// <summary>
/// Helpers every behaviour of one enemy shares (EnemyComponentData.methods).
/// </summary>
public class EnemyGeneralMethods
{
    EnemyComponentData data;
    // The enemy's NavMeshAgent; null on an enemy that does not walk the NavMesh (the fox).
    NavMeshAgent nav;

    public EnemyGeneralMethods(EnemyComponentData _data)
    {
        data = _data;
        nav = data.transform.GetComponent<NavMeshAgent>();
    }

    /// <summary>
    /// data.nextTarget, or else the nearest player, becomes data.target.
    /// </summary>
    public void UpdateTarget()
    {
        if (data.nextTarget != null)
        {
            data.target = data.nextTarget;
            return;
        }
        GameObject nearest = null;
        foreach (var tag in EnemyViewChecker.PlayerTags)
        {
            foreach (var player in GameObject.FindGameObjectsWithTag(tag))
            {
                if (nearest == null || DistanceTo(player.transform.position) < DistanceTo(nearest.transform.position))
                {
                    nearest = player;
                }
            }
        }
        data.target = nearest;
    }

    /// <summary>
    /// Turns the enemy toward the yaw angle at its turn speed; true once it faces it.
    /// </summary>
    public bool Slerp(float angle)
    {
        return data.transform.Slerp(angle, data.statusOut.Turnspeed);
    }

    /// <summary>
    /// Walks (or runs) toward position at speed.
    /// </summary>
    public void MoveTo(Vector3 position, float speed)
    {
        nav.speed = speed;
        nav.isStopped = false;
        nav.SetDestination(position);
    }

    /// <summary>
    /// Stops walking, e.g. to falter, howl or bite in place.
    /// </summary>
    public void Stop()
    {
        if (nav != null)
        {
            nav.isStopped = true;
        }
    }

    /// <summary>
    /// Horizontal distance from the enemy to position.
    /// </summary>
    public float DistanceTo(Vector3 position)
    {
        return Vector3.ProjectOnPlane(position - data.transform.position, Vector3.up).magnitude;
    }

    /// <summary>
    /// Yaw that faces position from the enemy.
    /// </summary>
    public float AngleTo(Vector3 position)
    {
        return Quaternion.LookRotation(Vector3.ProjectOnPlane(position - data.transform.position, Vector3.up)).eulerAngles.y;
    }
}
