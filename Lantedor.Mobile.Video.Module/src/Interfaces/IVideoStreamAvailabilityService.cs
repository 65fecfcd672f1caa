using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.Video.Interfaces;

/// <summary>
/// Defines a service to check if the video stream is allowed depending
/// on user preferences and the available network connectivity.
/// </summary>
public interface IVideoStreamAvailabilityService : IDisposable
{
    /// <summary>
    /// Returns whether the connectivity allows video streams to be played depending on user settings.
    /// </summary>
    bool ConnectivityAllowsVideo { get; }

    /// <summary>
    /// Returns whether video streams can be played depending on user settings and unpredictable events like logoff.
    /// </summary>
    bool CanStream { get; }

    /// <summary>
    /// Occurs when the CanStream value changes due to user action or other logic.
    /// </summary>
    event EventHandler<VideoStreamAvailabilityChangedEventArgs>? StreamAvailabilityChanged;

    /// <summary>
    /// Occurs when the connectivity state changes but the same video feature is still available.
    /// </summary>
    event EventHandler<ConnectivityModifiedEventArgs>? ConnectivityModifiedButStillCanStream;
}

/// <summary>
/// Reasons for a change in stream availability. Consumers should recalculate CanStream on each one
/// rather than rely on the previous value.
/// </summary>
public enum VideoStreamAvailabilityChangedEvent
{
    /// <summary>
    /// Ideally, this would be 3 different states (network unavailable, network available but no internet, and network available with internet), but since
    /// the network status is not accurate on all platforms, for now, all those states generate the same notification: Either we are on a WiFi or not.
    /// </summary>
    ConnectivityDoesNotAllowVideo,
    /// <summary>
    /// Sent when connectivity changes from blocking video to allowing it.
    /// </summary>
    ConnectivityAllowsVideo,
    /// <summary>
    /// Raised when user video settings change, which can alter CanStream without any change in the
    /// network.
    /// </summary>
    SettingsChanged,

    // The logged event below forces us to recalculate the authentication status.
    // The current authentication status may not be correctly calculated because the different variables
    // change independently at different time.
    LoggedOn,
    /// <summary>
    /// Logoff makes streaming unavailable regardless of connectivity.
    /// </summary>
    LoggedOff,
    /// <summary>
    /// ReloggingOn is sent while a session is being restored; ReloggedOn is sent once it has been
    /// restored.
    /// </summary>
    ReloggedOn,
    ReloggingOn,
}
