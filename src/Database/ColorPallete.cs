/*
 * Scriptable asset holding a shared palette of colours: for apply, cancel and neutral states, and
 * for the physical, chemical and radiation kinds. Its editable defaults are exposed through
 * read-only properties.
 */
using UnityEngine;

namespace Database
{
    [CreateAssetMenu(fileName = "New ColorPallete", menuName = "Color pallete")]
    public class ColorPallete : ScriptableObject
    {
        [SerializeField] Color apply = Color.green;
        [SerializeField] Color cancel = Color.red;
        [SerializeField] Color neutral = Color.white;
        [SerializeField] Color physical = Color.red;
        /// <summary>
        /// These defaults apply only to a new asset; values saved in an asset override them.
        /// </summary>
        [SerializeField] Color chemical = new Color(.6f,.14f,.88f);
        [SerializeField] Color radiation = new Color(.88f,.49f,.14f);

        public Color Apply { get { return apply; } }
        public Color Cancel { get { return cancel; } }
        public Color Neutral { get { return neutral; } }
        public Color Physical { get { return physical; } }
        public Color Chemical { get { return chemical; } }
        public Color Radiation { get { return radiation; } }
    }
}
