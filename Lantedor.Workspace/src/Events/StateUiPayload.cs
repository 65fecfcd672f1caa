using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Workspace.Events;

/// <summary>
/// A state change to show on the map: what it is and the views it is for.
/// </summary>
public abstract class StateUiPayload
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StateUiPayload"/> class.
    /// </summary>
    protected StateUiPayload(Guid identifier, IStateUiData data)
    {
        Identifier = identifier;
        Data = data;
    }

    /// <summary>
    /// Gets the identifier of what changed; a newer payload with the same identifier replaces an
    /// older one.
    /// </summary>
    public Guid Identifier { get; }

    /// <summary>
    /// Gets the change to show, or null when only a refresh of the state is asked for.
    /// </summary>
    public IStateUiData Data { get; }

    /// <summary>
    /// Keeps, among the given views, those the change is for.
    /// </summary>
    public abstract IEnumerable<IEntityMapObjectView> FilterViews(IEnumerable<IEntityMapObjectView> views);
}
