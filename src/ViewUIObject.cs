using UnityEngine;

/// <summary>
/// Base of the field objects a player can act on through a prompt (ClimbableObject).
/// </summary>
public class ViewUIObject : MonoBehaviour
{
}
