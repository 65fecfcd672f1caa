using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Defines the contract for an alarm service.
/// </summary>
public interface IAlarmService : IDisposable
{
  /// <summary>
  /// Gets the list of currently active alarms.
  /// </summary>
  IList<IAlarmInstance> ActiveAlarms { get; }

  /// <summary>
  /// Indicates if currentAlarms refreshed at least once
  /// </summary>
  bool IsLoaded { get; }

  /// <summary>
  /// The max number of alarms to be included in a response from the API.
  /// </summary>
  int MaxResultShown { get; }

  /// <summary>
  /// Occurs when an alarm is acknowledged.
  /// </summary>
  event EventHandler<AcknowledgedEventArgs> Acknowledged;

  /// <summary>
  /// Occurs when the list is updated.
  /// </summary>
  event EventHandler<LoadedEventArgs> Loaded;

  /// <summary>
  /// Occurs when a new instance of an alarm is received.
  /// </summary>
  event EventHandler<TriggeredEventArgs> Triggered;

  /// <summary>
  /// Triggered when the alarm visualization context changes. May happens when an alarm is acknowledged or a new alarm is received.
  /// </summary>
  event EventHandler ContextChanged;

  /// <summary>
  /// Gets an instance of a alarm instance.
  /// </summary>
  /// <param name="instanceId">The instance ID of the alarm instance.</param>
  IAlarmInstance Get(int instanceId);

  /// <summary>
  /// Gets a list of all active alarms that contains the specified entity as a source or attached entity.
  /// </summary>
  /// <param name="entity">The entity.</param>
  IList<IAlarmInstance> GetEntityActiveAlarms(IEntity entity);

  /// <summary>
  /// Gets a list of all active alarms that contains the specified entity as a source or attached entity.
  /// </summary>
  /// <param name="entityId">The entity ID.</param>
  IList<IAlarmInstance> GetEntityActiveAlarms(Guid entityId);

  /// <summary>
  /// Retrieves the related entities present in a specified alarm instance.
  /// </summary>
  /// <param name="alarmInstance">The alarm instance to use.</param>
  /// <param name="seekTime">A value indicating the time type of the instance res to return.</param>
  /// <returns>
  /// The related entities
  /// </returns>
  /// <exception cref="SdkException">The request failed.</exception>
  /// <exception cref="ArgumentNullException"><paramref name="alarmInstance"/> is <c>null</c>.</exception>
  Task<List<object>> GetRelevantEntities(IAlarmInstance alarmInstance, DateTime? seekTime = null);

  /// <summary>
  /// Retrieves the related entities present in a specified alarm entity, within a specific time.
  /// </summary>
  /// <param name="alarmEntity">The alarm to use.</param>
  /// <param name="seekTime">A value indicating the time type of the instance res to return.</param>
  /// <returns>
  /// The related entities
  /// </returns>
  /// <exception cref="SdkException">The request failed.</exception>
  /// <exception cref="ArgumentNullException"><paramref name="alarmEntity"/> is <c>null</c>.</exception>
  Task<List<object>> GetRelevantEntities(IAlarmEntity alarmEntity, DateTime seekTime);

  /// <summary>
  /// Gets information about an alarm instance.
  /// </summary>
  /// <param name="alarmInstanceId">The instance ID of the alarm.</param>
  Task<IAlarmInstance> GetAlarmInstance(int alarmInstanceId);

  /// <summary>
  /// Retrieves all the alarms that are related to the current logged in user.
  /// </summary>
  /// <returns>A list of related alarms</returns>
  Task<List<IAlarmEntity>> GetCurrentUserRelatedAlarms();

  /// <summary>
  /// Gets alarms matching specified query.
  /// </summary>
  /// <param name="alarmIds">List of alarm identifiers to include in the query.</param>
  /// <param name="activeOnly">The activeOnly flag.</param>
  Task<List<IAlarmInstance>> QueryAlarmsAsync(List<Guid> alarmIds, bool activeOnly);
}
