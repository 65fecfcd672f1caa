using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Defines the contract for a service that validates certificates.
/// </summary>
public interface ICertificateValidatorService
{
  /// <summary>
  /// Gets or sets a value indicating whether to delay certificate validation.
  /// </summary>
  bool DelayValidation { get; set; }

  /// <summary>
  /// Validates the thumbprint of a certificate against a specified thumbprint.
  /// </summary>
  /// <param name="certificateUrl">The URL of the certificate.</param>
  /// <param name="thumbprint">The expected thumbprint.</param>
  /// <returns>True if the thumbprint matches; otherwise, false.</returns>
  bool ValidateThumbprint(string certificateUrl, string thumbprint);

  /// <summary>
  /// Obtains a server-serfact’s certificate validation delegate.
  /// </summary>
  /// <returns>A delegate that can be used for certificate validation.</returns>
  /// <remarks>Assumes that the server certificate is unknown and that it won't have a sensor.</remarks>
  Func<string, Task<bool>> GetCertificateValidationDelegate();

  /// <summary>
  /// Obtains a server-serfact’s certificate validation delegate.
  /// </summary>
  /// <param name="args">
  /// Information about the server’s status.
  /// Can be <c>null</c> when the server is unknown and does not have a sensor.
  /// </param>
  /// <returns>A delegate that can be used for certificate validation.</returns>
  Func<string, Task<bool>> GetCertificateValidationDelegate(CertificateValidationArgs args);
}
