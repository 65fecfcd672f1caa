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
  Entities,

  /// <summary>
  /// Search of every kind (omnibox).
  /// </summary>
  All = Others,

  /// <summary>
  /// Street address search; a location search.
  /// </summary>
  StreetAddress = Location,

  /// <summary>
  /// Location of interest found by a geocoder; a location search.
  /// </summary>
  LocationOfInterest = Location,

  /// <summary>
  /// Search of entities by name.
  /// </summary>
  Name = Entities,

  /// <summary>
  /// Points of interest of the map (its entities); an entity search.
  /// </summary>
  Poi = Entities
}
