namespace Lantedor.Mobile.Interfaces.Enums;

/// <summary>
/// Defines the running state of an entity.
/// </summary>
public enum RunningState
{
  /// <summary>
  /// The entity is running.
  /// </summary>
  Running,

  /// <summary>
  /// The entity is not running.
  /// </summary>
  NotRunning,

  /// <summary>
  /// The entity is in maintenance mode.
  /// </summary>
  Maintenance,

  /// <summary>
  /// The entity is in warning state.
  /// </summary>
  Warning,

  /// <summary>
  /// The running state of the entity is unknown.
  /// </summary>
  Unknown
}
