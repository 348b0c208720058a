/*
 * Copies the color carried by a TextColor attribute into the draw settings; Initialize must run
 * first so the attribute is stored.
 */
using CuriousAttributes;
using UnityEngine;

namespace EditorExtension.CuriousInspector.AttributeHandlers
{
    public class TextColorHandler : IHandler
    {
        TextColor textColor;

        public void Initialize(IAttribute attribute)
        {
            textColor = (TextColor)attribute;
        }

        public void SetDrawSettings(DrawSettings settings)
        {
            settings.textColor = textColor.color;
        }
    }
}
