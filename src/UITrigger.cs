using UnityEngine;

/// <summary>
/// An area that shows its prompt text on the canvas of the player character standing in it,
/// through the character's CharacterCanvasController.
/// </summary>
public class UITrigger : MonoBehaviour
{
    [SerializeField]
    string text;

    void OnTriggerEnter(Collider other)
    {
        var controller = GetController(other);
        if (controller != null)
        {
            controller.OnEnter(this);
        }
    }

    void OnTriggerStay(Collider other)
    {
        var controller = GetController(other);
        if (controller != null)
        {
            controller.OnStay(this, text);
        }
    }

    void OnTriggerExit(Collider other)
    {
        var controller = GetController(other);
        if (controller != null)
        {
            controller.OnExit(this);
        }
    }

    /// <summary>
    /// Called by the controller when the prompt's button was pressed.
    /// </summary>
    public void OnPushed()
    {
        Debug.Log(name + ": pushed");
    }

    /// <summary>
    /// The prompt controller below the character's body; other colliders have none.
    /// </summary>
    CharacterCanvasController GetController(Collider other)
    {
        return other.GetComponentInChildren<CharacterCanvasController>();
    }
}
