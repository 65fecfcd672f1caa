using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Interfaces.Maps;

/// <summary>
/// Specialized version of the IClusterableMapObject exposing a Datum
/// </summary>
public interface IDatumMapObject : IClusterableMapObject
{
  /// <summary>
  /// Datum this map object draws.
  /// </summary>
  IDatum Datum { get; }
}
