/*
 * Groups the seven player-related assets into one asset, so a single reference gives access to
 * keys, colliders, animation times, status, other parameters, item settings and stealth settings.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/Player/Organizer")]
public class PlayerScriptableObjects : ScriptableObject
{
    public KeyConfig keyConfig;
    public PlayerColliderTable colliderTable;
    public PlayerAnimationTimes animationTimes;
    public PlayerStatusTable statusTable;
    public PlayerOtherParameters otherParameters;
    public ItemParameterTable itemParameters;
    public StealthParameters stealthParameters;
}
