using UnityEngine;

/// <summary>
/// The jump off a bracing partner (CoopStance): like Jump, but leaping with CoopJumpPower.
/// </summary>
public class CoopJump : Jump
{
    public CoopJump(PlayerComponentData data, MoveMethods moveMethods, Attack attack) : base(data, moveMethods, attack)
    {
    }

    protected override float LeapPower
    {
        get { return statusOut.CoopJumpPower; }
    }
}
