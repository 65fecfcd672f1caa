using Lantedor.Mobile.Core.Events;

namespace Lantedor.Workspace.Events;

/// <summary>
/// Published when the map shows entities and needs their current state.
/// </summary>
public sealed class EntityStateUIUpdateRequestEvent : BroadcastEvent<EntityStateUIRequestData>
{
}
