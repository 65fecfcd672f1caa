namespace Lantedor.Workspace.ExternalActions.ExternalActionContexts;

/// <summary>
/// Context of the actions offered in the side menu.
/// </summary>
public sealed class SideMenuContext
{
}
