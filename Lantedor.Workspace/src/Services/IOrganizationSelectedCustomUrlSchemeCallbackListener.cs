using Lantedor.Workspace.Data.Horizon;

namespace Lantedor.Workspace.Services;

/// <summary>
/// Waits for the organization picked in the browser to be handed back to the application.
/// </summary>
public interface IOrganizationSelectedCustomUrlSchemeCallbackListener
{
    Task<OrganizationData> WaitForOrganizationSelectionAsync(CancellationToken cancellationToken);
}
