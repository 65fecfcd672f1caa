namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Defines a unique caching key.
/// </summary>
public interface ICacheKey : IEquatable<ICacheKey>
{
  /// <summary>
  /// Gets a string containing the cache key name.
  /// </summary>
  string Name { get; }
}
