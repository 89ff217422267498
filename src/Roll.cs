using UnityEngine;

/// <summary>
/// Rolls along the stick turned by the camera (or forward) at RollSpeed shaped by RollCurve over
/// the roll animation; back to Normal when the animation has played. PlayerController takes no
/// damage while rolling, and Jump may cancel it after Roll_cancel.
/// </summary>
public class Roll : PlayerBehavior
{
    Vector3 direction;

    public Roll(PlayerComponentData data, Attack attack) : base(data)
    {
    }

    public string Initiate(Vector3 inputForce = default(Vector3))
    {
        direction = data.cam.ToWorldDirection(inputForce);
        direction = direction.sqrMagnitude < 0.01f ? transform.forward : direction.normalized;
        transform.rotation = Quaternion.LookRotation(direction);
        PlayState("Roll");
        RollAlong(0f);
        return null;
    }

    public string Process(Vector3 inputForce = default(Vector3))
    {
        if (StatePlayed("Roll"))
        {
            return "Normal";
        }
        var state = animator.GetCurrentAnimatorStateInfo(0);
        RollAlong(state.IsName("Roll") ? state.normalizedTime : 0f);
        return null;
    }

    /// <param name="time">The roll's normalized time, 0 at its start and 1 at its end.</param>
    void RollAlong(float time)
    {
        float speed = statusOut.RollSpeed * data.scriptableObjects.otherParameters.RollCurve.Evaluate(time);
        rigidDatas.moveDirection = direction * speed * Time.fixedDeltaTime;
    }
}
