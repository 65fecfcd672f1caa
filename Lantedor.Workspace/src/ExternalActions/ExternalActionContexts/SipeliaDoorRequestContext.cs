namespace Lantedor.Workspace.ExternalActions.ExternalActionContexts;

/// <summary>
/// Context of a door action requested during an intercom call: the door attached to the call.
/// </summary>
public sealed class SipeliaDoorRequestContext
{
    public Guid DoorId { get; set; }
}
