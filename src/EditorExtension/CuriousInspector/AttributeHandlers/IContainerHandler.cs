/*
 * Handler contract that also exposes a container name.
 */
namespace EditorExtension.CuriousInspector.AttributeHandlers
{
    public interface IContainerHandler : IHandler
    {
        string ContainerName { get; }
    }
}
