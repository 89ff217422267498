using UnityEngine;

/// <summary>
/// Leaps from the ground with JumpPower_Vertical, moving along the stick at JumpPower_Horizontal
/// and steerable in the air; back to Normal on landing.
/// </summary>
public class Jump : PlayerBehavior
{
    MoveMethods moveMethods;
    bool leftGround;

    public Jump(PlayerComponentData data, MoveMethods moveMethods, Attack attack) : base(data)
    {
        this.moveMethods = moveMethods;
    }

    protected virtual float LeapPower
    {
        get { return statusOut.JumpPower_Vertical; }
    }

    public string Initiate(Vector3 inputForce = default(Vector3))
    {
        if (!data.pCol.isGrounded)
        {
            return "Normal";
        }
        // "Jump" or "CoopJump"
        animator.SetTrigger(GetType().Name);
        leftGround = false;
        moveMethods.Leap(LeapPower);
        Steer(inputForce);
        return null;
    }

    public string Process(Vector3 inputForce = default(Vector3))
    {
        if (!data.pCol.isGrounded)
        {
            leftGround = true;
        }
        else if (leftGround)
        {
            return "Normal";
        }
        Steer(inputForce);
        return null;
    }

    void Steer(Vector3 inputForce)
    {
        moveMethods.MoveAlong(moveMethods.CameraDirection(inputForce), statusOut.JumpPower_Horizontal);
    }
}
