using System.Dynamic;

using Lantedor.Client;

namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Defines the behavior for a datum object.
/// </summary>
public interface IDatum
{
  /// <summary>
  /// Where the datum was produced. It is settable so a stateful update can move it.
  /// </summary>
  GeoCoordinate Location { get; set; }

  /// <summary>
  /// Always UTC. Stateful wrappers expose local timestamps instead.
  /// </summary>
  DateTime TimestampUtc { get; }

  /// <summary>
  /// Role of the data source that produced this datum.
  /// </summary>
  Guid SourceRole { get; set; }

  /// <summary>
  /// Identifier assigned by the source. Together with the type it identifies the datum.
  /// </summary>
  string SourceId { get; set; }

  Guid DataType { get; set; }  // Defined in each data integration, reference Data Correlation Interface Specification

  /// <summary>
  /// Source-specific extra fields as strings. Values must be parsed by the consumer.
  /// </summary>
  IDictionary<string, string> AdditionalParameters { get; set; }  //For example.  "TIME_OF_ARRIVAL": "2019-03-22T16:25:31Z"

  /// <summary>
  /// Identity of this datum instance, used by key-based queries.
  /// </summary>
  DatumKey DatumKey { get; }

  /// <summary>
  /// Type identity, which must match a registration's key for descriptor lookup.
  /// </summary>
  DatumTypeKey TypeKey { get; }

  /// <summary>
  /// Checks whether the current datum is similar to the <paramref name="other"/> datum.
  /// </summary>
  /// <remarks>
  /// Similar datums are not necessarily identical, but they are at least considered as the same "entity".
  /// For instance, same identity with slightly different locations or stateful changes are considered as
  /// similar or same datum.
  /// </remarks>
  /// <param name="other">The datum to compare to.</param>
  /// <returns>True if the datums are similar; false otherwise.</returns>
  bool IsSameValue(IDatum other);

  /// <summary>
  /// Flattens the datum into field names and values for formatting and binding.
  /// </summary>
  IDictionary<string, object> ToDictionary();

  /// <summary>
  /// Gets the datum as an <see cref="ExpandoObject"/>, allowing dynamic access to the underlying datum properties.
  /// </summary>
  /// <returns>The dynamic representation of the datum.</returns>
  ExpandoObject ToExpando();
}
