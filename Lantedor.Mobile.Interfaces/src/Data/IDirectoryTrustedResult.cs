namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Defines the details of a trusted directory pending results.
/// </summary>
public interface IDirectoryTrustedResult
{
  /// <summary>
  /// Gets a value indicating whether the directory is trusted.
  /// </summary>
  /// <value><c>true</c> if the directory is trusted; otherwise, <c>false</c>.</value>
  bool IsDirectoryTrusted { get; }

  /// <summary>
  /// Gets a value indicating whether the directory is reachable.
  /// </summary>
  /// <value><c>true</c> if the directory is reachable; otherwise, <c>false</c>.</value>
  bool IsDirectoryReachable { get; }

  /// <summary>
  /// Gets a value indicating whether the directory is well-formed.
  /// </summary>
  /// <value><c>true</c> if the directory is well-formed; otherwise, <c>false</c>.</value>
  bool IsDirectoryWellFormed { get; }
}
