/*
 * Implements the handler interface without storing its attribute; when drawing it reads the label
 * text into a local and changes no setting.
 */
using CuriousAttributes;
using UnityEngine;

namespace EditorExtension.CuriousInspector.AttributeHandlers
{
    public class PrefabHandler : IHandler
    {

        public void Initialize(IAttribute attribute)
        {
        }

        public void SetDrawSettings(DrawSettings settings)
        {
            string nametext = settings.label.text;
        }
    }
}
