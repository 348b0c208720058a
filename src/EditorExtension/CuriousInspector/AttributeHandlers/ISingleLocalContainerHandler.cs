/*
 * Declares ISingleLocalContainerHandler, with the same members as IContainerHandler but as a
 * separate type.
 */
namespace EditorExtension.CuriousInspector.AttributeHandlers
{
    public interface ISingleLocalContainerHandler : IHandler
    {
        string ContainerName { get; }
    }
}
