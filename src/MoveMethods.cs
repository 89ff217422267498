using UnityEngine;

/// <summary>
/// Movement shared by Move, Jump and CoopJump: the stick turned by the camera, moving along it,
/// facing it, and leaping.
/// </summary>
public class MoveMethods
{
    PlayerComponentData data;

    public MoveMethods(PlayerComponentData data)
    {
        this.data = data;
    }

    /// <summary>
    /// The stick vector turned by the camera's yaw, at most 1 long.
    /// </summary>
    public Vector3 CameraDirection(Vector3 inputForce)
    {
        return Vector3.ClampMagnitude(data.cam.ToWorldDirection(inputForce), 1f);
    }

    /// <summary>
    /// Moves horizontally along direction at speed (for the next physics step) and faces there.
    /// </summary>
    public void MoveAlong(Vector3 direction, float speed)
    {
        data.rigidDatas.moveDirection = direction * speed * Time.fixedDeltaTime;
        if (direction != Vector3.zero)
        {
            data.trans.rotation = Quaternion.LookRotation(direction);
        }
    }

    /// <summary>
    /// Adds power to the upward speed on the next physics step.
    /// </summary>
    public void Leap(float power)
    {
        data.rigidDatas.force = Vector3.up * power;
        data.rigidDatas.forceMode = ForceMode.VelocityChange;
    }
}
