// Stand-in for Unity's RawImage (UnityEngine.UI): a texture holder.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }
}
