namespace Lantedor.Workspace.Data.Horizon;

/// <summary>
/// The cloud configuration of the default portal.
/// </summary>
public sealed class HorizonConfigData
{
    /// <summary>Gets or sets the address of the portal.</summary>
    public string PortalUrl { get; set; }
}
