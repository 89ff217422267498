using UnityEngine;

/// <summary>
/// Plays the strip animation in place; back to Normal when it has played.
/// </summary>
public class Strip : PlayerBehavior
{
    public Strip(PlayerComponentData data) : base(data)
    {
    }

    public string Initiate()
    {
        PlayState("Strip");
        return null;
    }

    public string Process()
    {
        return StatePlayed("Strip") ? "Normal" : null;
    }
}
