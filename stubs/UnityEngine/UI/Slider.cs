// Stand-in for Unity's Slider (UnityEngine.UI): a value kept between its minimum and maximum (0 and 1).
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [SerializeField]
        private float m_MinValue = 0f;
        [SerializeField]
        private float m_MaxValue = 1f;
        [SerializeField]
        private float m_Value = 0f;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
        }
    }
}
