using Lantedor.Client;

namespace Lantedor.Mobile.Interfaces.Maps;

/// <summary>
/// Defines the context for a map, including its unique identifier, view area and geo-referencing status.
/// </summary>
public interface IMapContext
{
  /// <summary>
  /// Gets the unique identifier for the map.
  /// </summary>
  Guid MapId { get; }

  /// <summary>
  /// Gets the area that is currently visible in the map view.
  /// </summary>
  IBounds ViewArea { get; }

  /// <summary>
  /// Gets a value indicating whether the map is geo-referenced.
  /// </summary>
  bool IsGeoReferenced { get; }
}
