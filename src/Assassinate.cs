using UnityEngine;

/// <summary>
/// From behind an enemy: turns to its core and finishes the enemy (a hit of all its remaining HP);
/// back to Normal when the animation has played.
/// </summary>
public class Assassinate : PlayerBehavior
{
    public Assassinate(PlayerComponentData data) : base(data)
    {
    }

    /// <param name="core">The enemy's core ("Enemy/Core"), a child of the enemy.</param>
    public string Initiate(GameObject core = null)
    {
        Face(core.transform.position);
        PlayState("Assassinate");
        var enemy = core.GetComponentInParent<Enemy>();
        enemy.DamageProcess(transform.gameObject, null, enemy.statusOut.Hp);
        return null;
    }

    public string Process(GameObject core = null)
    {
        return StatePlayed("Assassinate") ? "Normal" : null;
    }
}
