namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Defines the contract for a certificate validation context.
/// </summary>
public interface ICertificateValidationContext : IDisposable
{
  /// <summary>
  /// Waits for the certificate validation result.
  /// </summary>
  /// <returns>true if the certificate is trusted otherwise false.</returns>
  bool WaitForIsCertificateTrusted();
}
