using Lantedor.Client;
using Lantedor.Mobile.Geolocation;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Plugins.Correlation.DatumVisualization.Contracts;

namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Provides information about datums to display on maps.
/// </summary>
public interface ICorrelationService : IRegistrationService, IDisposable
{
  /// <summary>
  /// Gets an array of datums currently active.
  /// </summary>
  IList<IStatefulDatum> ActiveDatums { get; }

  /// <summary>
  /// Gets the current correlation radius. This service may not be ready to provide datums
  /// until after <see cref="InitialQueryCompleted"/> is raised.
  /// </summary>
  Distance CorrelationRadius { get; }

  /// <summary>
  /// Gets the time range of the datums currently used by the correlation service.
  /// </summary>
  TimeSpan CorrelationTimeRange { get; }

  /// <summary>
  /// Gets a value indicating whether the service is ready to provide information to be consumed, such as :
  /// query and receiving events datum
  /// </summary>
  /// <remarks>
  /// When set to <c>false</c>, the maps should probably show a progress popup.
  /// </remarks>
  bool IsReady { get; }

  /// <summary>
  /// Gets a mapping of datum key to state information.
  /// </summary>
  IDictionary<DatumTypeKey, IDatumStateModel> States { get; }

  /// <summary>
  /// Gets a value whether the current cluster supports native correlation or not
  /// </summary>
  bool SupportsNativeCorrelation { get; }

  /// <summary>
  /// Occurs when a datum is updated.
  /// </summary>
  event EventHandler<DatumUpdatedEventArgs> DatumUpdated;

  /// <summary>
  /// Occurs when a new datum event arrives in the correlation service.
  /// </summary>
  event EventHandler<DatumEventReceivedEventArgs> EventReceived;

  /// <summary>
  /// Occurs when the initial query is completed.
  /// </summary>
  event EventHandler<InitialQueryCompletedEventArgs> InitialQueryCompleted;

  /// <summary>
  /// Returns a view model to consume datum.
  /// </summary>
  /// <param name="key">The type of datum.</param>
  /// <returns>A view model to adapt datum into visual controls.</returns>
  IDatumDescriptor GetDescriptor(DatumTypeKey key);

  /// <summary>
  /// Query datum for a given set of parameters.
  /// </summary>
  /// <param name="location">The center location to search.</param>
  /// <param name="textSearch">Free text search. Can be <c>null</c> or empty.</param>
  /// <param name="maxResults">Maximum number of results or <c>null</c> for any number.</param>
  /// <returns>The datums matching the query parameters.</returns>
  Task<IList<IDatum>> QueryAsync(GeoCoordinate location, string textSearch, int? maxResults = null);

  /// <summary>
  /// Query datum for a given set of parameters.
  /// </summary>
  /// <remarks>
  /// This overload will perform a query ignoring the state of datums (e.g.: datums that disappeared
  /// will still be returned if they had the provided criteria).
  /// </remarks>
  /// <param name="location">The center location to search.</param>
  /// <param name="radius">The radius to search.</param>
  /// <param name="timeRange">The time range to search.</param>
  /// <param name="textSearch">Free text search. Can be <c>null</c> or empty.</param>
  /// <param name="maxResults">Maximum number of results or <c>null</c> for any number.</param>
  /// <returns>The datums matching the query parameters.</returns>
  Task<IList<IDatum>> QueryAsync(GeoCoordinate location, Distance radius, TimeSpan timeRange, string textSearch, int? maxResults = null);

  /// <summary>
  /// Query datum with a list of datum key
  /// </summary>
  /// <param name="keys">The id's of the datum</param>
  /// <returns>The datums matching the query parameters</returns>
  Task<IList<IDatum>> QueryAsync(IList<DatumKey> keys);
}
