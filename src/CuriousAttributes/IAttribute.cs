/*
 * Lets an attribute supply the IHandler object that handles it.
 */
using EditorExtension.CuriousInspector.AttributeHandlers;

namespace CuriousAttributes
{
    public interface IAttribute
    {
        IHandler GetHandler();
    }
}
