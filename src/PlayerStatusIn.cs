using UnityEngine;

/// <summary>
/// Mutable player stats built from the settings tables; read through the PlayerStatusOut view it
/// creates.
/// </summary>
public class PlayerStatusIn : IStatus
{
    public PlayerStatusOut statusOut;

    /// <summary>
    /// Set by PlayerController each frame from the dash and crouch buttons.
    /// </summary>
    public MoveStates moveState;

    PlayerStatusTable statusTable;
    StealthParameters stealthParameters;
    PlayerOtherParameters otherParameters;
    float hp;
    float gauge;
    float lastGaugeRiseTime;

    public PlayerStatusIn(PlayerScriptableObjects scriptableObjects)
    {
        statusTable = scriptableObjects.statusTable;
        stealthParameters = scriptableObjects.stealthParameters;
        otherParameters = scriptableObjects.otherParameters;
        hp = statusTable.MaxHp;
        gauge = 0f;
        moveState = MoveStates.Walk;
        statusOut = new PlayerStatusOut(this);
    }

    public int Hp
    {
        get { return (int)hp; }
    }

    /// <summary>
    /// Level 3 from GaugeLevel3_Start, level 2 from GaugeLevel2_Start, level 1 below.
    /// </summary>
    public GaugeLevelEnum GaugeLevel
    {
        get
        {
            if (gauge >= statusTable.GaugeLevel3_Start)
            {
                return GaugeLevelEnum._3;
            }
            if (gauge >= statusTable.GaugeLevel2_Start)
            {
                return GaugeLevelEnum._2;
            }
            return GaugeLevelEnum._1;
        }
    }

    /// <summary>
    /// BaseATK raised by ATKRate for each gauge point: 10 with rate 0.02 and gauge 50 gives 20.
    /// </summary>
    public int Attack
    {
        get { return Mathf.RoundToInt(statusTable.BaseATK * (1f + statusTable.ATKRate * gauge)); }
    }

    /// <summary>
    /// Walking, dashing or crouching speed by moveState.
    /// </summary>
    public float MoveSpeed
    {
        get { return ByMoveState(statusTable.BaseSpeed, statusTable.DashSpeed, statusTable.CrouchSpeed); }
    }

    /// <summary>
    /// The footstep volume by moveState, as enemies hear it before decay.
    /// </summary>
    public float Sound
    {
        get { return ByMoveState(stealthParameters.WalkVolume, stealthParameters.DashVolume, stealthParameters.CrouchVolume); }
    }

    float ByMoveState(float walk, float dash, float crouch)
    {
        switch (moveState)
        {
            case MoveStates.Dash:
                return dash;
            case MoveStates.Crouch:
                return crouch;
            default:
                return walk;
        }
    }

    public float ClimbSpeed
    {
        get { return statusTable.ClimbSpeed; }
    }

    public float RollSpeed
    {
        get { return statusTable.RollSpeed; }
    }

    public float JumpPower_Vertical
    {
        get { return statusTable.JumpPower_Vertical; }
    }

    public float JumpPower_Horizontal
    {
        get { return statusTable.JumpPower_Horizontal; }
    }

    public float CoopJumpPower
    {
        get { return statusTable.CoopJumpPower; }
    }

    /// <summary>
    /// HP never goes below 0.
    /// </summary>
    public void Damage(float attack)
    {
        hp = Mathf.Max(0f, hp - attack);
    }

    /// <summary>
    /// On landing: a drop of at least FallDamageMinLength from the highest point costs
    /// FallDamageRate per unit of height; as with any damage, reaching 0 HP kills.
    /// </summary>
    public void checkFallDamage(float fallLocation, Transform transform)
    {
        float height = fallLocation - transform.position.y;
        if (height >= otherParameters.FallDamageMinLength)
        {
            Damage(height * statusTable.FallDamageRate);
            if (Hp <= 0)
            {
                transform.GetComponent<PlayerBehavController>().SetBehavior("Die");
            }
        }
    }

    /// <summary>
    /// One collected magic particle raises the gauge by GaugeAddPerParticle, up to MagicGaugeMax.
    /// </summary>
    public void AddMagicParticle()
    {
        gauge = Mathf.Min(statusTable.MagicGaugeMax, gauge + statusTable.GaugeAddPerParticle);
        lastGaugeRiseTime = Time.time;
    }

    /// <summary>
    /// Called each frame: the gauge falls by GaugeDecreasePerSecond once MagicDecreaseStartSecond
    /// has passed since its last rise, down to 0.
    /// </summary>
    public void DecreaseGauge(float deltaTime)
    {
        if (Time.time - lastGaugeRiseTime >= statusTable.MagicDecreaseStartSecond)
        {
            gauge = Mathf.Max(0f, gauge - statusTable.GaugeDecreasePerSecond * deltaTime);
        }
    }
}
