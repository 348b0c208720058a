/*
 * Replaces the drawn label text with the name held by a Label attribute, which Initialize stores
 * before SetDrawSettings reads it.
 */
using CuriousAttributes;
using UnityEngine;

namespace EditorExtension.CuriousInspector.AttributeHandlers
{
    public class LabelHandler : IHandler
    {
        Label label;
        public void Initialize(IAttribute attribute)
        {
            label = (Label)attribute;
        }
        public void SetDrawSettings(DrawSettings settings)
        {
            settings.label.text = label.name;

        }
    }
}
