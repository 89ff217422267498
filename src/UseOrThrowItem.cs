using UnityEngine;

/// <summary>
/// The "UseItem" state: plays the item animation in place, back to Normal when it has played. The
/// throw animation's event (PlayerBehaviors.ThrowItem) throws the given item forward.
/// </summary>
public class UseOrThrowItem : PlayerBehavior
{
    /// <summary>
    /// The speed a thrown item leaves the hand with.
    /// </summary>
    const float ThrowSpeed = 8f;

    CapsuleCollider collider;

    public UseOrThrowItem(PlayerComponentData data, CapsuleCollider collider) : base(data)
    {
        this.collider = collider;
    }

    public string Initiate()
    {
        PlayState("UseItem");
        return null;
    }

    public string Process()
    {
        return StatePlayed("UseItem") ? "Normal" : null;
    }

    /// <summary>
    /// A copy of the item leaves from just in front of the character's capsule, flying forward.
    /// </summary>
    public void ThrowItem(GameObject item)
    {
        Vector3 position = transform.position + transform.forward * (collider.radius * transform.lossyScale.x + 0.5f);
        GameObject thrown = Object.Instantiate(item, position, transform.rotation);
        thrown.GetComponent<Rigidbody>().velocity = transform.forward * ThrowSpeed;
    }
}
