/// <summary>
/// Contains information about datum instances with a state.
/// </summary>
using Lantedor.Client;

namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Tracks one stateful datum across updates. Update replaces Datum and keeps the earlier value in
/// InitialDatum, so changes can be compared.
/// </summary>
public interface IStatefulDatum
{
  /// <summary>
  /// The behavior to use for the datum (e.g.: Removed, Visible).
  /// </summary>
  StatefulDatumBehavior? Behavior { get; }

  /// <summary>
  /// The instance of datum.
  /// </summary>
  IDatum Datum { get; }

  /// <summary>
  /// Gets the datum before it was updated or <c>null</c> if it was not updated yet.
  /// </summary>
  IDatum InitialDatum { get; }

  /// <summary>
  /// The last update time as a local timestamp.
  /// </summary>
  DateTime LastUpdate { get; }

  /// <summary>
  /// The datum location.
  /// </summary>
  GeoCoordinate Location { get; }

  /// <summary>
  /// The time of the datum instance as a local timestamp.
  /// </summary>
  DateTime Timestamp { get; }

  /// <summary>
  /// Updates the underlying unit with the new instance.
  /// </summary>
  /// <param name="datum">The updated instance.</param>
  void Update(IDatum datum);
}
