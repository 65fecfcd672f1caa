namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Options that govern certificate checks when connecting.
/// </summary>
public record CertificateValidationArgs
{
	/// <summary>
	/// Indicates whether the user should be prompted to accept untrusted server certificates during the connection process.
	/// If set to true, the user will be prompted; if false, the connection process will not prompt the user.
	/// </summary>
	public bool PromptForUntrustedServers { init; get; }
}
