namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Defines the properties and behavior for an alarm instance.
/// </summary>
public interface IAlarmInstance
{
  /// <summary>
  /// Gets the unique identifier for the alarm instance.
  /// </summary>
  int InstanceId { get; }

  /// <summary>
  /// Gets the identifier of the alarm.
  /// </summary>
  Guid AlarmId { get; }

  /// <summary>
  /// Gets the name of the alarm.
  /// </summary>
  string AlarmName { get; }

  /// <summary>
  /// Gets the priority of the alarm.
  /// </summary>
  int Priority { get; }

  /// <summary>
  /// Gets the identifier of the source of the alarm instance.
  /// </summary>
  Guid SourceId { get; }

  /// <summary>
  /// Gets the name of the source of the event associated with the alarm.
  /// </summary>
  string SourceName { get; }

  /// <summary>
  /// Gets the current state of the alarm.
  /// </summary>
  string State { get; }

  /// <summary>
  /// Gets the time when the alarm was triggered.
  /// </summary>
  DateTime TriggerTime { get; }

  /// <summary>
  /// Gets the event that caused the alarm instance to trigger.
  /// </summary>
  string TriggerEvent { get; }

  /// <summary>
  /// Gets the time when the alarm was acknowledged.
  /// </summary>
  DateTime AcknowledgedTime { get; }

  /// <summary>
  /// Gets the identifier of the entity that acknowledged the alarm.
  /// </summary>
  Guid AcknowledgedBy { get; }

  /// <summary>
  /// Gets the name of the entity that acknowledged the alarm.
  /// </summary>
  string AcknowledgedByName { get; }

  /// <summary>
  /// Gets the reason for the alarm being acknowledged.
  /// </summary>
  string AcknowledgedReason { get; }

  /// <summary>
  /// Gets the time when the alarm was investigated.
  /// </summary>
  DateTime InvestigatedTime { get; }

  /// <summary>
  /// Gets the identifier of the entity that investigated the alarm.
  /// </summary>
  Guid InvestigatedBy { get; }

  /// <summary>
  /// Gets the name of the entity that investigated the alarm.
  /// </summary>
  string InvestigatedByName { get; }

  /// <summary>
  /// Gets the identifiers of the entities attached to the alarm.
  /// </summary>
  List<Guid> AttachedEntities { get; }

  /// <summary>
  /// Gets the alarm latitude
  /// </summary>
  double Latitude { get; set; }

  /// <summary>
  /// Gets the alarm longitude
  /// </summary>
  double Longitude { get; set; }

  /// <summary>
  /// Gets the associated entities message. (ex: KEYPAD,FA Hence-outside L#65). Used for instructions/Alarm context
  /// </summary>
  string Context { get; set; }

  /// <summary>
  /// Gets the color of the alarm instance in hexadecimal notation (ex: #FFF6A01).
  /// </summary>
  string Color { get; }
}
