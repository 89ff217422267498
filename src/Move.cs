using UnityEngine;

/// <summary>
/// Walks, dashes or crouch-walks (by the status's moveState) along the stick turned by the camera,
/// facing where it goes; back to Normal when the stick is released.
/// </summary>
public class Move : PlayerBehavior
{
    MoveMethods moveMethods;

    public Move(PlayerComponentData data, MoveMethods moveMethods) : base(data)
    {
        this.moveMethods = moveMethods;
    }

    public string Initiate(Vector3 inputForce = default(Vector3))
    {
        animator.SetTrigger("Move");
        return Process(inputForce);
    }

    public string Process(Vector3 inputForce = default(Vector3))
    {
        // The same threshold PlayerController starts Move with.
        if (inputForce.sqrMagnitude < 0.1f)
        {
            return "Normal";
        }
        moveMethods.MoveAlong(moveMethods.CameraDirection(inputForce), statusOut.MoveSpeed);
        return null;
    }
}
