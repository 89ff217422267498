using UnityEngine;

/// <summary>
/// Falters, small or big, sliding away from the attacker while the falter animation plays; back to
/// Normal when it has played.
/// </summary>
public class Damaged : PlayerBehavior
{
    /// <summary>
    /// Sliding speeds of the small and the big falter.
    /// </summary>
    const float SmallFalterSpeed = 2f;
    const float BigFalterSpeed = 5f;

    string stateName;
    Vector3 away;
    float speed;

    public Damaged(PlayerComponentData data) : base(data)
    {
    }

    public string Initiate(FalterEnum falter = FalterEnum.SmallFalter, GameObject attacker = null)
    {
        // The animator states are named after the falter: "SmallFalter" or "BigFalter".
        stateName = falter.ToString();
        speed = falter == FalterEnum.BigFalter ? BigFalterSpeed : SmallFalterSpeed;
        away = Vector3.ProjectOnPlane(transform.position - attacker.transform.position, Vector3.up).normalized;
        PlayState(stateName);
        return Process(falter, attacker);
    }

    public string Process(FalterEnum falter = FalterEnum.SmallFalter, GameObject attacker = null)
    {
        if (StatePlayed(stateName))
        {
            return "Normal";
        }
        rigidDatas.moveDirection = away * speed * Time.fixedDeltaTime;
        return null;
    }
}
