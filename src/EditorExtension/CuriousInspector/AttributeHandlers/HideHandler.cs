/*
 * Switches drawing off for the field by clearing the display flag; its attribute carries no data
 * to store.
 */
using CuriousAttributes;
using UnityEngine;

namespace EditorExtension.CuriousInspector.AttributeHandlers
{
    public class HideHandler : IHandler
    {

        public void Initialize(IAttribute attribute)
        {
        }

        public void SetDrawSettings(DrawSettings settings)
        {
            settings.display = false;
        }
    }
}
