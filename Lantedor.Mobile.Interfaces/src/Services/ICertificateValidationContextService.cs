using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Defines the contract for a service that creates certificate validation contexts.
/// </summary>
public interface ICertificateValidationContextService
{
  /// <summary>
  /// Creates a new server-serfact’s certificate validation context.
  /// </summary>
  /// <returns>A new certificate validation context.</returns>
  /// <remarks>Assumes that the server certificate is unknown and that it won't have a sensor.</remarks>
  ICertificateValidationContext CreateContext();

  /// <summary>
  /// Creates a new server-serfact’s certificate validation context.
  /// </summary>
  /// <param name="args">
  /// Information about the server’s status.
  /// Can be <c>null</c> when the server is unknown and does not have a sensor.
  /// </param>
  /// <returns>A new certificate validation context.</returns>
  ICertificateValidationContext CreateContext(CertificateValidationArgs args);
}
