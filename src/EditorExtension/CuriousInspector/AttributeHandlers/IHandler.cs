/*
 * Handler contract: it receives its attribute through Initialize and its DrawSettings through
 * SetDrawSettings.
 */
using CuriousAttributes;

namespace EditorExtension.CuriousInspector.AttributeHandlers
{
    public interface IHandler
    {
        void Initialize(IAttribute attribute);
        void SetDrawSettings(DrawSettings settings);
    }
}
