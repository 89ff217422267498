using UnityEngine;
using UnityEngine.AI;
using Utility;

/// <summary>
/// Keeps a guard that does not walk a route looking the way it was placed: after each Initial (its
/// return to its post) it turns back to that direction once it has arrived.
/// </summary>
public class FixedLook : MonoBehaviour
{
    NavMeshAgent nav;
    float firstAngleY;
    bool isTurning;

    void Awake()
    {
        nav = GetComponent<NavMeshAgent>();
        firstAngleY = transform.eulerAngles.y;
    }

    public void Initial()
    {
        isTurning = true;
    }

    void Update()
    {
        var toDestination = Vector3.ProjectOnPlane(nav.destination - transform.position, Vector3.up);
        if (isTurning && toDestination.magnitude <= nav.stoppingDistance + 0.1f)
        {
            isTurning = !transform.Slerp(firstAngleY, nav.angularSpeed);
        }
    }
}
