/// <summary>
/// How a button acts: on the press, or while held.
/// </summary>
public enum ButtonInputType
{
    Press,
    LongPress
}
