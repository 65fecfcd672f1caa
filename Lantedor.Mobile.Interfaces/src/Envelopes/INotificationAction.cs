using Lantedor.Mobile.Core.Commands;

namespace Lantedor.Mobile.Interfaces.Envelopes;

/// <summary>
/// Defines the properties and behavior for a notification action.
/// </summary>
public interface INotificationAction
{
  /// <summary>
  /// Gets the action command to be executed when the notification action is triggered.
  /// </summary>
  IActionCommand Action { get; }

  /// <summary>
  /// Gets the unique identifier of the notification action.
  /// </summary>
  string Id { get; }

  /// <summary>
  /// Gets the name of the notification action.
  /// </summary>
  string Name { get; }
}
