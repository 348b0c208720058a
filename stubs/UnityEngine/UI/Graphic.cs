// Stand-in for the Unity engine: the base of UI elements that would be drawn; colour and the
// element's RectTransform.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        /// <summary>The GameObject's RectTransform (null on an object made without one).</summary>
        public RectTransform rectTransform => transform as RectTransform;
    }
}
