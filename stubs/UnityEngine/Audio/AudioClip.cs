// Stand-in for the Unity engine: a sound asset without samples; it keeps its name and length.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private readonly float m_Length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            m_Length = length;
        }

        /// <summary>Length in seconds.</summary>
        public float length => m_Length;
    }
}
