using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// What changed among the map objects of a provider: objects added, removed, and moved or
/// otherwise changed.
/// </summary>
public sealed class InvalidatedEventArgs : EventArgs
{
    public InvalidatedEventArgs(IEnumerable<IMapObject> toAdd = null, IEnumerable<IMapObject> toRemove = null, IEnumerable<IMapObject> toModify = null)
    {
        AddedItems = toAdd?.ToList();
        RemovedItems = toRemove?.ToList();
        InvalidatedItems = toModify?.ToList();
    }

    /// <summary>Gets the objects added, or null.</summary>
    public IReadOnlyList<IMapObject> AddedItems { get; }

    /// <summary>Gets the objects removed, or null.</summary>
    public IReadOnlyList<IMapObject> RemovedItems { get; }

    /// <summary>Gets the objects changed, or null.</summary>
    public IReadOnlyList<IMapObject> InvalidatedItems { get; }
}
