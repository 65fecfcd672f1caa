using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.EntitySynchronization.StateChange;

/// <summary>
/// Acts on the state change of an entity.
/// </summary>
public interface IEntityStateChangeHandler
{
    /// <summary>
    /// Called with the entity in its new state and the properties that changed.
    /// </summary>
    void OnEntityStateChange(IEntity entity, ISet<string> propertyChanges);
}
