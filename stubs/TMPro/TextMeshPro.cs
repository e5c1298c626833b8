// Stand-in for TextMesh Pro's TextMeshPro (TMPro): a world-space label holding its text, size, colour and alignment; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Center
    }

    public class TextMeshPro : MonoBehaviour
    {
        public string text;
        public float fontSize = 36f;
        public Color color = Color.white;
        public TextAlignmentOptions alignment;
    }
}
