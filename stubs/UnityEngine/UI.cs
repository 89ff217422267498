// Stand-in for UnityEngine.UI (Unity can't run here): UI text and buttons as plain state on behaviours.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour { }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }
}
