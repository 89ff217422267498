/*
 * Holds no stat of its own: each getter reads the wrapped PlayerStatusIn when called, so holders
 * see hp, gauge and move state as they change but get no way to set them.
 */
using UnityEngine;

/// <summary>
/// Read-only view that forwards every stat to PlayerStatusIn.
/// </summary>
public class PlayerStatusOut
{
    /// <summary>
    /// Set once in the constructor, which PlayerStatusIn calls with itself while it is being built.
    /// </summary>
    PlayerStatusIn statusIn;

    public PlayerStatusOut(PlayerStatusIn _statusIn)
    {
        statusIn = _statusIn;
    }

    public int Hp
    {
        get { return statusIn.Hp; }
    }
    public GaugeLevelEnum GaugeLevel
    {
        get { return statusIn.GaugeLevel; }
    }
    /// <summary>
    /// Follows moveState as it is at the time of the read; for example, Dash gives DashSpeed.
    /// </summary>
    public float MoveSpeed
    {
        get { return statusIn.MoveSpeed; }
    }
    public float Sound
    {
        get { return statusIn.Sound; }
    }
    public float ClimbSpeed
    {
        get { return statusIn.ClimbSpeed; }
    }
    public float RollSpeed
    {
        get { return statusIn.RollSpeed; }
    }
    public float JumpPower_Vertical
    {
        get { return statusIn.JumpPower_Vertical; }
    }
    public float JumpPower_Horizontal
    {
        get { return statusIn.JumpPower_Horizontal; }
    }
    public float CoopJumpPower
    {
        get { return statusIn.CoopJumpPower; }
    }
}
