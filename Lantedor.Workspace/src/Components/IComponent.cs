namespace Lantedor.Workspace.Components;

/// <summary>
/// A piece a module plugs into the workspace (widget builders, tile builders, map object providers,
/// envelope builders...). The workspace hands components out by interface, ordered by priority.
/// </summary>
public interface IComponent : IDisposable
{
    /// <summary>
    /// Gets the fixed identifier of the component.
    /// </summary>
    Guid UniqueId { get; }

    /// <summary>
    /// Gets the order of the component among the components of the same kind; lower comes first.
    /// </summary>
    int Priority { get; }
}
