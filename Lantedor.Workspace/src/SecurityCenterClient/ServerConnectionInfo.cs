namespace Lantedor.Workspace.SecurityCenterClient;

/// <summary>
/// What the application remembers of a server it connected to.
/// </summary>
public sealed class ServerConnectionInfo
{
    /// <summary>
    /// Gets or sets the thumbprint of the certificate the user accepted for the server.
    /// </summary>
    public string CertificateThumbprint { get; set; }
}
