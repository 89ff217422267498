using UnityEngine;

/// <summary>
/// Climbs the ClimbableObject the character is touching (PlayerCollider.climbObj) along its climb
/// direction at ClimbSpeed, the animation at ClimbAnimationSpeed. Once its feet are above the top
/// of the climbable face it moves forward onto the top, and is back to Normal there.
/// </summary>
public class Climb : PlayerBehavior
{
    Vector3 direction;
    Vector3 forward;
    float top;
    Vector3 edge;

    public Climb(PlayerComponentData data) : base(data)
    {
    }

    public string Initiate(Vector3 inputForce = default(Vector3))
    {
        ClimbableObject climbObj = data.pCol.climbObj;
        direction = climbObj.GetClimbDirection();
        forward = Vector3.ProjectOnPlane(direction, Vector3.up);
        forward = forward.sqrMagnitude < 0.0001f ? transform.forward : forward.normalized;
        transform.rotation = Quaternion.LookRotation(forward);
        top = climbObj.GetComponent<Collider>().bounds.max.y;
        rigid.useGravity = false;
        animator.SetTrigger("Climb");
        animator.speed = data.scriptableObjects.otherParameters.ClimbAnimationSpeed;
        return Process(inputForce);
    }

    public string Process(Vector3 inputForce = default(Vector3))
    {
        // Without gravity the speed is set afresh each step.
        rigid.velocity = Vector3.zero;
        if (transform.position.y - data.pCol.HeightOffset > top)
        {
            edge = transform.position;
            return "Finish";
        }
        rigidDatas.moveDirection = direction * statusOut.ClimbSpeed * Time.fixedDeltaTime;
        return null;
    }

    /// <summary>
    /// Over the edge: forward, still without gravity, until the whole body is past the face.
    /// </summary>
    public string Finish(Vector3 inputForce = default(Vector3))
    {
        rigid.velocity = Vector3.zero;
        var capsule = transform.GetComponent<CapsuleCollider>();
        if (Vector3.ProjectOnPlane(transform.position - edge, Vector3.up).magnitude >= 3f * capsule.radius * transform.lossyScale.x)
        {
            return "Normal";
        }
        rigidDatas.moveDirection = forward * statusOut.ClimbSpeed * Time.fixedDeltaTime;
        return "Climb";
    }

    public override void Finally()
    {
        base.Finally();
        rigid.useGravity = true;
        animator.speed = 1f;
    }
}
