// Stand-in for Unity's Image (UnityEngine.UI): a sprite holder; SetNativeSize sizes its RectTransform to the sprite.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
            if (sprite == null)
            {
                return;
            }
            RectTransform rt = transform as RectTransform;
            if (rt != null)
            {
                rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }
}
