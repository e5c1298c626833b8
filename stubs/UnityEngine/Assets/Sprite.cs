// Stand-in for Unity's Sprite (UnityEngine): a named image asset with its pixel rect, texture and world size.
namespace UnityEngine
{
    public class Sprite : Object
    {
        private Texture2D m_Texture;

        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        // A placeholder of 100 x 100 pixels.
        public Sprite(string name) : this(name, null)
        {
        }

        public Sprite(string name, Texture2D texture, float pixelsPerUnit = 100f)
        {
            this.name = name;
            m_Texture = texture;
            this.pixelsPerUnit = pixelsPerUnit;
            rect = texture != null ? new Rect(0f, 0f, texture.width, texture.height) : new Rect(0f, 0f, 100f, 100f);
        }

        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D((int)rect.width, (int)rect.height);
                    m_Texture.name = name;
                }
                return m_Texture;
            }
        }

        // Local bounds, centred on the pivot.
        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); }
        }
    }
}
