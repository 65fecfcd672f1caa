namespace Lantedor.Mobile.Interfaces.Maps;

/// <summary>
/// Specialized version for IProvidedMapObject
/// </summary>
public interface IClusterableMapObject : IProvidedMapObject
{
  /// <summary>
  /// Gets a value indicating whether the object can be clustered.
  /// </summary>
  bool IsClusterable { get; }
}
