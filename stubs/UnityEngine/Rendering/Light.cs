// Stand-in for the Unity engine: a light; here plain data (nothing is lit).
namespace UnityEngine
{
    public class Light : Behaviour
    {
        [SerializeField] private float m_Intensity = 1f;
        [SerializeField] private Color m_Color = Color.white;

        public float intensity
        {
            get => m_Intensity;
            set => m_Intensity = value;
        }

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }
}
