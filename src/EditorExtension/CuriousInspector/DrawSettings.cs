/*
 * How the inspector draws one field, as the attribute handlers set it: its label, whether it is
 * drawn at all, whether it is only displayed, and its background and text colors.
 */
using UnityEngine;

namespace EditorExtension.CuriousInspector
{
    public class DrawSettings
    {
        /// <summary>
        /// Content of a field's label.
        /// </summary>
        public class LabelContent
        {
            public string text;
        }

        public LabelContent label = new LabelContent();
        public bool display = true;
        public bool displayonly;
        public Color backgroundColor = Color.white;
        public Color textColor = new Color(0f, 0f, 0f, 1f);
    }
}
