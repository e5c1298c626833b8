// Stand-in for TextMesh Pro's TextMeshProUGUI (TMPro): a UI label holding its text, font and size; nothing is drawn.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.MaskableGraphic
    {
        public string text;
        public TMP_FontAsset font;
        public float fontSize = 36f;
    }
}
