using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Moves its object over the NavMesh toward targets; the subclass's Work decides where (Patrol walks
/// waypoints). An Enemy calls Process from its Normal behaviour; without one the subclass drives itself.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public abstract class NavController : MonoBehaviour
{
    public Transform[] targets;
    /// <summary>
    /// Set on enemies that walk their route; when false the enemy stands guard and keeps looking the way
    /// it was placed (FixedLook).
    /// </summary>
    public bool notFixedLook = true;

    protected NavMeshAgent nav;
    protected FixedLook fixedLook;

    float speed;
    Vector3 targetPosition;

    protected virtual void Start()
    {
        nav = GetComponent<NavMeshAgent>();
        if (!notFixedLook)
        {
            fixedLook = gameObject.AddComponent<FixedLook>();
        }
    }

    protected virtual void Update()
    {
    }

    /// <summary>
    /// Starts moving again at the given speed.
    /// </summary>
    public virtual void Initial(float _speed)
    {
        speed = _speed;
        nav.isStopped = false;
        SetSpeedEnabled(true);
    }

    protected abstract void Work();

    /// <summary>
    /// One step of the movement; the enemy's Normal behaviour calls it every frame.
    /// </summary>
    public void Process()
    {
        Work();
    }

    /// <summary>
    /// True once the object stands at the target set last; it then stops there until SetSpeedEnabled(true).
    /// </summary>
    protected bool TargetIsNear()
    {
        var toTarget = Vector3.ProjectOnPlane(targetPosition - transform.position, Vector3.up);
        var isNear = toTarget.magnitude <= nav.stoppingDistance + 0.1f;
        if (isNear)
        {
            SetSpeedEnabled(false);
        }
        return isNear;
    }

    protected void SetSpeedEnabled(bool enabled)
    {
        nav.speed = enabled ? speed : 0f;
    }

    protected void SetTarget(Vector3 position)
    {
        targetPosition = position;
        nav.SetDestination(position);
    }
}
