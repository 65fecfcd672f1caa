namespace Lantedor.Workspace.ExternalActions.ExternalActionContexts;

/// <summary>
/// Context of the actions offered among the hot actions.
/// </summary>
public sealed class HotActionsContext
{
}
