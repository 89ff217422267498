/// <summary>
/// Declares the enums shared across the game for events, inputs, movement, opponents, enemy states
/// and gauge levels, with explicit numbers giving each family of enemy actions its own hundred
/// range.
/// </summary>
public enum EventId
{
    Attack,
    Assassinate,
    Strip,
    Coop
}

public enum InputEnum
{
    MoveDirection,
    CameraEulerAngle,
    ChosenDirection_inUI,
    IsDash,
    IsCrouch,
    IsCoopLongPress,
    IsLockOn,
    IsRoll,
    IsJump,
    IsCoop,
    IsAttack,
    IsDecide,
    IsCancel,
    IsAssassinate,
    IsStrip,
    IsThrowItem,
    IsUseItem
}

public enum MoveStates
{
    Walk,
    Dash,
    Crouch,
}

public enum OpponentObjectEnum
{
    Barrier,
    Enemy,
    Crystal
}

public enum WolfEnum
{
    /// <summary>
    /// Starting at 300 keeps wolf actions apart from the 100-range EnemyEnum and 400-range FoxEnum
    /// values when they are compared or stored as plain ints.
    /// </summary>
    Bite = 300,
    Howl = 301
}

public enum FoxEnum
{
    BackStep = 400,
    SmallFire = 401,
    BigFire = 402,
    BlazingColumn = 403,
    TailAttack = 404,
    Rush = 405,
    CreateBarrier = 406,
    FoxDamageLoop = 407,
    ChangeForwardJump = 408
}

public enum FalterEnum
{
    SmallFalter,
    BigFalter
}

public enum EnemyEnum
{
    Normal = 100,
    Chase = 101,
    GoToNoisyPosition = 102,
    ListenHowl = 103,
    Damaged = 104,
    LookPlayerTransform = 105,
    LookAround = 106,
    Die = 107
}

public enum EnemyStates
{
    Normal,
    Suspect,
    Discover
}

public enum GaugeLevelEnum
{
    /// <summary>
    /// Members start at 1, so casting 0 gives an unnamed value, while casting a member to int gives
    /// its level directly, for example _3 becomes 3.
    /// </summary>
    _1 = 1,
    _2 = 2,
    _3 = 3,
    _4 = 4,
}
