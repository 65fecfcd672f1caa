using Lantedor.Mobile.Core.Events;

namespace Lantedor.Workspace.Events;

/// <summary>
/// Published when the map must show a state change.
/// </summary>
public sealed class StateUiUpdateEvent : BroadcastEvent<StateUiPayload>
{
}
