using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.EntitySynchronization.StateChange;

/// <summary>
/// An entity whose state changed in a way that matters, with the properties that changed.
/// </summary>
public sealed class MeaningfulEntityStateChangeEventArgs : EventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MeaningfulEntityStateChangeEventArgs"/> class.
    /// </summary>
    public MeaningfulEntityStateChangeEventArgs(IEntity entity, ISet<string> changedProperties)
    {
        Entity = entity;
        ChangedProperties = changedProperties;
    }

    /// <summary>
    /// Gets the entity in its new state.
    /// </summary>
    public IEntity Entity { get; }

    /// <summary>
    /// Gets the names of the properties that changed.
    /// </summary>
    public ISet<string> ChangedProperties { get; }
}
