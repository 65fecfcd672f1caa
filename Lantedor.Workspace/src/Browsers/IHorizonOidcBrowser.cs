using Lantedor.Mobile.Core.OpenID;
using Lantedor.Workspace.Data.Horizon;

namespace Lantedor.Workspace.Browsers;

/// <summary>
/// The browser of the cloud portal: signs the user in and lets them pick their organization.
/// </summary>
public interface IHorizonOidcBrowser : IOidcBrowser
{
    /// <summary>
    /// Opens the portal and waits until the user picked an organization.
    /// </summary>
    Task<OrganizationData> SelectOrganizationAsync(string horizonPortalUrl, CancellationToken cancellationToken);
}
