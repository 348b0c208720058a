// Stand-in for the Unity engine: a tile map; only its tint colour is kept (nothing is drawn).
namespace UnityEngine.Tilemaps
{
    public class Tilemap : Behaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }
}
