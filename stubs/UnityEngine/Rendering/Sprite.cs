// Stand-in for the Unity engine: a sprite asset. It is a blank placeholder that keeps its name,
// its size in pixels and its pixels per unit.
namespace UnityEngine
{
    public class Sprite : Object
    {
        private readonly Rect m_Rect;
        private readonly float m_PixelsPerUnit;

        public Sprite(string name, float width = 32f, float height = 32f, float pixelsPerUnit = 32f)
        {
            this.name = name;
            m_Rect = new Rect(0f, 0f, width, height);
            m_PixelsPerUnit = pixelsPerUnit;
        }

        /// <summary>The sprite's area in its texture, in pixels: (0, 0, width, height).</summary>
        public Rect rect => m_Rect;

        public float pixelsPerUnit => m_PixelsPerUnit;
    }
}
