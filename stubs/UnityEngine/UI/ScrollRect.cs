// Stand-in for Unity's ScrollRect (UnityEngine.UI): holds its horizontal flag, inertia and normalised position.
namespace UnityEngine.UI
{
    public class ScrollRect : UnityEngine.EventSystems.UIBehaviour
    {
        public bool horizontal = true;
        public bool inertia = true;

        [SerializeField]
        private float m_HorizontalNormalizedPosition;

        public float horizontalNormalizedPosition
        {
            get { return m_HorizontalNormalizedPosition; }
            set { m_HorizontalNormalizedPosition = Mathf.Clamp01(value); }
        }
    }
}
