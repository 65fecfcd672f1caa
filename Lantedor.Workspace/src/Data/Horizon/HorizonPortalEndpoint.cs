namespace Lantedor.Workspace.Data.Horizon;

/// <summary>
/// A cloud portal the user can sign in through.
/// </summary>
public sealed class HorizonPortalEndpoint
{
    /// <summary>Gets or sets the name shown.</summary>
    public string Name { get; set; }

    /// <summary>Gets or sets the address of the portal.</summary>
    public string Url { get; set; }
}
