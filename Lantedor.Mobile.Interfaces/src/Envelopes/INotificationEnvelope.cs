using System.ComponentModel;

using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Notifications;
using Lantedor.Mobile.Core.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Envelopes;

/// <summary>
/// Defines the properties and behavior for a notification envelope.
/// </summary>
public interface INotificationEnvelope
{
  /// <summary>
  /// Gets the list of globally unique identifiers of the attached entities.
  /// </summary>
  List<Guid> AttachedEntities { get; }

  /// <summary>
  /// Gets a value indicating whether the notification can be replied to.
  /// </summary>
  bool CanBeRepliedTo { get; }

  /// <summary>
  /// Gets the unique identifier of the notification.
  /// </summary>
  public Guid UniqueId { get; }

  /// <summary>
  /// Gets the source entity of the notification.
  /// </summary>
  IEntity SourceEntity { get; }

  /// <summary>
  /// Gets the icon associated with the notification.
  /// </summary>
  Icons Icon { get; }

  /// <summary>
  /// Gets the summary message of the notification.
  /// </summary>
  string SummaryMessage { get; }

  /// <summary>
  /// Gets the title of the notification.
  /// </summary>
  public string Title { get; }

  /// <summary>
  /// Gets the name of the notification source.
  /// </summary>
  public string SourceName { get; }

  /// <summary>
  /// Gets the created time of the notification.
  /// </summary>
  DateTime CreatedTime { get; }

  /// <summary>
  /// Gets a value indicating whether the notification should protect against flooding.
  /// </summary>
  bool ProtectAgainstFlood { get; }

  /// <summary>
  /// Gets a value indicating whether the default behavior should be used when the notification is clicked.
  /// </summary>
  bool UseDefaultBehaviorWhenNotificationClicked { get; }

  /// <summary>
  ///  Gets a value indicating whether the notification has been read.
  /// </summary>
  bool IsRead { get; set; }

  /// <summary>
  /// Occurs when the read state of the notification has changed.
  /// </summary>
  event EventHandler ReadStateChanged;

  /// <summary>
  /// Executes an action based on the specified action identifier. This can be executed as action buttons can be present for video notification.
  /// </summary>
  /// <param name="actionId">The identifier to decide where to navigate to.</param>
  /// <returns>A task representing the asynchronous operation.</returns>
  Task Execute(string actionId = null);

  /// <summary>
  /// Determines if the notification envelope can be executed.
  /// </summary>
  /// <returns>A task representing the asynchronous operation.</returns>
  Task<NotificationOptions> GetNotificationOptions();

  /// <summary>
  /// Continues the notification execution with the specified notification result, allowing the envelope to get updated.
  /// </summary>
  /// <param name="navigationService">The navigation service to use for navigation.</param>
  /// <param name="result">The result of the notification.</param>
  /// <returns>A task representing the asynchronous operation.</returns>
  Task OnNotificationResult(INavigationService navigationService, INotificationResult result);

  /// <summary>
  /// Replies to the notification asynchronously with a specified message.
  /// </summary>
  /// <param name="message">The message to include in the reply.</param>
  /// <returns>A task that represents the asynchronous operation.</returns>
  Task<bool> ReplyToAsync(string message);

  /// <summary>
  /// Returns a string that represents the current object.
  /// </summary>
  /// <returns>A string that represents the current object.</returns>
  string ToString();

  /// <inheritdoc cref="INotifyPropertyChanged.PropertyChanged"/>
  public event PropertyChangedEventHandler PropertyChanged;
}
