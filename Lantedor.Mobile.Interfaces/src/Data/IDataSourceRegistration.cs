namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Registration a correlation data source publishes for one datum type. It describes how its datums
/// are searched, drawn and kept in state.
/// </summary>
public interface IDataSourceRegistration : IEquatable<IDataSourceRegistration>
{
  /// <summary>
  /// Guid that identify the type of datum received. For example LPR : is { B0F561C1-EBC7-444E-A410-DCF14929E3DE }
  /// </summary>
  Guid DataType { get; }

  /// <summary>
  /// Role for data type {00000000-0000-0000-0000-00000000E001} corresponding to Access Manager
  /// </summary>
  Guid SourceRole { get; }

  /// <summary>
  /// Composite key for this datum type, used to look up descriptors and state models.
  /// </summary>
  Lantedor.Plugins.Correlation.Models.DatumTypeKey Key { get; }

  /// <summary>
  /// Name of datum type (used when dynamic loading needed)
  /// </summary>
  string DataTypeName { get; }

  /// <summary>
  /// True when datums of this type can be searched by time range.
  /// </summary>
  bool SupportsTemporalSearch { get; }

  /// <summary>
  /// Indicates if datum is event based or is polled at a regular interval
  /// </summary>
  bool IsEventDriven { get; }

  /// <summary>
  /// True when datums of this type can be searched by location.
  /// </summary>
  bool SupportsSpatialSearch { get; }

  /// <summary>
  /// Map that holds the geofence for this data source, used with spatial search.
  /// </summary>
  Guid GeofenceMapId { get; }

  /// <summary>
  /// Current version of the registration
  /// </summary>
  int Version { get; }

  /// <summary>
  /// True when the host draws datums with its generic view instead of a custom one.
  /// </summary>
  bool RenderDefaultView { get; }

  /// <summary>
  /// Display metadata (colors, icon, title, fields) for datums of this type.
  /// </summary>
  IDatumDescriptor Descriptor { get; }

  /// <summary>
  /// Optional resource dictionary that supplies styling for custom views.
  /// </summary>
  string ResourceDictionary { get; }

  /// <summary>
  /// Indicates the field names that should be presented in the results as a "scoring" of the item.
  /// These extended fields are the ones that the datum producer has considered of interest to be able
  /// to evaluate the level of matching between the search parameters and found items.
  /// </summary>
  IList<string> SupportedExtendedFields { get; }

  /// <summary>
  /// Fields clients may filter on. An empty list leaves no search parameters to offer.
  /// </summary>
  IList<ICorrelationSupportedSearchParameter> SupportedSearchParameters { get; }

  /// <summary>
  /// Contains information about a state model for stateful datums.
  /// </summary>
  /// <remarks>
  /// If <c>null</c>, then datum are considered to be non-stateful. In this case, they will
  /// only be shown on the map for as long as the app is left open.
  /// </remarks>
  IDatumStateModel StateModel { get; }
}
