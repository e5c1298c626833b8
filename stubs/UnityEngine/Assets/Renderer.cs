// Stand-in for Unity's Renderer, SpriteRenderer, MeshRenderer and TextMesh (UnityEngine): sorting, colour and sprite holders;
// a sprite renderer's bounds come from its sprite, its position and its scale.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Material sharedMaterial;

        public virtual Bounds bounds
        {
            // Non-sprite renderers give a zero-size box here, not the extent of their geometry as
            // in Unity.
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                {
                    return base.bounds;
                }
                Bounds local = sprite.bounds;
                // Rotation is ignored here, unlike Unity, whose world bounds enclose the rotated
                // sprite.
                return new Bounds(transform.position + Vector3.Scale(local.center, transform.lossyScale), Vector3.Scale(local.size, Abs(transform.lossyScale)));
            }
        }

        private static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
        public int fontSize;
        public TextAnchor anchor = TextAnchor.UpperLeft;
    }
}
