// Stand-in for the Unity engine: a bit mask of layers, and the layer names. The host names the
// layers it uses with SetLayerName; Unity's built-in names are there from the start.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] names = new string[32];

        private int m_Mask;

        static LayerMask()
        {
            ResetNames();
        }

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static void SetLayerName(int layer, string name)
        {
            if (layer < 0 || layer > 31) throw new ArgumentOutOfRangeException(nameof(layer));
            names[layer] = name;
        }

        /// <summary>The layer with that name, or -1.</summary>
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
            {
                if (names[i] != null && names[i] == layerName) return i;
            }
            return -1;
        }

        /// <summary>The mask of the named layers; unknown names add nothing.</summary>
        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException(nameof(layerNames));
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }

        internal static void ResetNames()
        {
            Array.Clear(names, 0, names.Length);
            names[0] = "Default";
            names[2] = "Ignore Raycast";
        }
    }
}
