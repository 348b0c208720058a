/*
 * Marks the draw settings as display-only whenever its attribute is present; the attribute carries
 * no data, so Initialize stores nothing.
 */
using CuriousAttributes;
using UnityEngine;

namespace EditorExtension.CuriousInspector.AttributeHandlers
{
    public class DisplayOnlyHandler : IHandler
    {

        public void Initialize(IAttribute attribute)
        {
        }

        public void SetDrawSettings(DrawSettings settings)
        {
            settings.displayonly = true;
        }

    }
}
