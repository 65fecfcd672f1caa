using Lantedor.Mobile.Core;

namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Defines the contract for a service that provides cached diagnostic information.
/// </summary>
public interface ICachedDiagnosticService
{
  /// <summary>
  /// Occurs when new diagnostic information is received.
  /// </summary>
  event EventHandler<DiagnosticEventArgs> DiagnosticReceived;

  /// <summary>
  /// Retrieves the cached diagnostic information.
  /// </summary>
  /// <returns>A collection of diagnostic data.</returns>
  IEnumerable<DiagnosticData> GetCachedDiagnostics();
}
