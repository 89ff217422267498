using UnityEngine;

/// <summary>
/// The "Die" state: marks the character dead (PlayerController takes no more damage), plays the
/// die animation, then calls GameManager.GameOver and stays dead.
/// </summary>
public class PlayerDie : PlayerBehavior
{
    public PlayerDie(PlayerComponentData data) : base(data)
    {
    }

    public string Initiate()
    {
        data.parentScript.isDied = true;
        PlayState("Die");
        return null;
    }

    public string Process()
    {
        if (StatePlayed("Die"))
        {
            GameManager.GameOver();
            return "Finish";
        }
        return null;
    }

    public string Finish()
    {
        return "Die";
    }
}
