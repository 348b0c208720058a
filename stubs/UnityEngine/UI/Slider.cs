// Stand-in for the Unity engine: a UI slider; its value stays within minValue..maxValue.
namespace UnityEngine.UI
{
    /// <summary>
    /// Clamps value between the bounds; unlike Unity's Slider, setting it here never invokes an
    /// onValueChanged event.
    /// </summary>
    public class Slider : Selectable
    {
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;

        public float minValue
        {
            get => m_MinValue;
            set
            {
                m_MinValue = value;
                m_Value = Clamp(m_Value);
            }
        }

        public float maxValue
        {
            get => m_MaxValue;
            set
            {
                m_MaxValue = value;
                m_Value = Clamp(m_Value);
            }
        }

        public float value
        {
            get => Clamp(m_Value);
            set => m_Value = Clamp(value);
        }

        private float Clamp(float v)
        {
            float lo = m_MinValue < m_MaxValue ? m_MinValue : m_MaxValue;
            float hi = m_MinValue < m_MaxValue ? m_MaxValue : m_MinValue;
            return Mathf.Clamp(v, lo, hi);
        }
    }
}
