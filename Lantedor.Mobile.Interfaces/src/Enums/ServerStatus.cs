namespace Lantedor.Mobile.Interfaces.Enums;

/// <summary>
/// Defines the status of a server connection.
/// </summary>
public enum ServerStatus
{
  /// <summary>
  /// The server status is unknown.
  /// </summary>
  Unknown,

  /// <summary>
  /// The server has a trusted certificate.
  /// </summary>
  Trusted,

  /// <summary>
  /// The server has an untrusted certificate.
  /// </summary>
  Untrusted,

  /// <summary>
  /// The server is unreachable.
  /// </summary>
  Unreachable
}
