namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Defines the type of search that will be performed with the search bar.
/// </summary>
public enum MapSearchType
{
  /// <summary>
  /// Omnibox search
  /// </summary>
  Others,

  /// <summary>
  /// Location search (ex: Address, Title of POI, Coordinate, etc.)
  /// </summary>
  Location,

  /// <summary>
  /// Search for operational entities
  /// </summary>
  Entities
}
