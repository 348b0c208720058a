/*
 * Takes nothing from its attribute; when drawing it reads the current label text and leaves the
 * draw settings as they were.
 */
using CuriousAttributes;
using UnityEngine;

namespace EditorExtension.CuriousInspector.AttributeHandlers
{
    public class SceneHandler : IHandler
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
