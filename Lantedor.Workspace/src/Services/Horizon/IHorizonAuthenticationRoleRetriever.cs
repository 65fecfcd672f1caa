namespace Lantedor.Workspace.Services.Horizon;

/// <summary>
/// Finds the role that authenticates the users of a Horizon directory.
/// </summary>
public interface IHorizonAuthenticationRoleRetriever
{
    Task<Guid> GetAuthenticationRoleIdAsync(string openIdDiscovery, CancellationToken cancellationToken);
}
