// Stand-in for TextMesh Pro's UI text (TMPro.TMP_Text, TextMeshProUGUI): a text string on a UI behaviour.
namespace TMPro
{
    public abstract class TMP_Text : UnityEngine.UI.Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}
