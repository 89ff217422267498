/*
 * Holds the movement request a behavior passes on (force, direction, force mode and a
 * velocity-reset flag, all neutral by default), and a base class that gives behaviors animator,
 * transform and rigidbody references.
 */
using UnityEngine;

public class RigidDatas
{
    public Vector3 force;
    public Vector3 moveDirection;
    public ForceMode forceMode;
    public bool isSetVelocityZero;

    public RigidDatas()
    {
        force = Vector3.zero;
        moveDirection = Vector3.zero;
        forceMode = ForceMode.Force;
        isSetVelocityZero = false;
    }
}


public abstract class Behavior
{
    protected RigidDatas rigidDatas;
    protected Animator animator;
    protected Transform transform;
    protected Rigidbody rigid;
}
