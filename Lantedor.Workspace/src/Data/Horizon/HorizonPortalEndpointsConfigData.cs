namespace Lantedor.Workspace.Data.Horizon;

/// <summary>
/// The cloud configuration listing the portals the user can choose from.
/// </summary>
public sealed class HorizonPortalEndpointsConfigData
{
    /// <summary>Gets or sets the portals.</summary>
    public List<HorizonPortalEndpoint> Endpoints { get; set; } = new();
}
