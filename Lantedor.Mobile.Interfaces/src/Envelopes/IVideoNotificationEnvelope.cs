namespace Lantedor.Mobile.Interfaces.Envelopes;

/// <summary>
/// Defines the properties and behavior for a video notification envelope.
/// </summary>
public interface IVideoNotificationEnvelope : INotificationEnvelope
{
  /// <summary>
  /// Plays an alert video asynchronously.
  /// </summary>
  Task PlayVideoAsync();
}
