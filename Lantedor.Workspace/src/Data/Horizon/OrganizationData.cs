namespace Lantedor.Workspace.Data.Horizon;

/// <summary>
/// The organization the user picked on the cloud portal: where its system's mobile server is and
/// the name of the system.
/// </summary>
/// <param name="MobileEndpoint">The address of the mobile server of the system.</param>
/// <param name="SystemAlias">The name of the system.</param>
public sealed record OrganizationData(string MobileEndpoint, string SystemAlias);
