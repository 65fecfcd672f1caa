using Lantedor.Media.Gateway.Client.Common;

namespace Lantedor.Mobile.Video.Extensions;

/// <summary>
/// Extensions for <see cref="StreamingConnectionStatus"/> helpers.
/// </summary>
public static class StreamingConnectionStatusExtensions
{
    /// <summary>
    /// Tells if the player connection status is in error.
    /// </summary>
    /// <param name="status">The streaming connection status.</param>
    /// <returns><see langword="true"/> if it the connection status is an error; <see langword="false"/> otherwise.</returns>
    public static bool IsError(this StreamingConnectionStatus status)
    {
        // These statuses count as errors. RequestTimedOut, MediaRouterStreamNotFound and
        // StreamLost are errors here but have no case in ToVideoStreamingError, so they map to
        // None there.
        return status == StreamingConnectionStatus.ArchiverNotRunning ||
               status == StreamingConnectionStatus.CameraNotRunning ||
               status == StreamingConnectionStatus.CouldNotGetData ||
               status == StreamingConnectionStatus.CouldNotGetDataFromUnit ||
               status == StreamingConnectionStatus.DatabaseUpgradeRequired ||
               status == StreamingConnectionStatus.NotEnoughBandwidth ||
               status == StreamingConnectionStatus.VirtualCameraNoOutput ||
               status == StreamingConnectionStatus.RequestTimedOut ||
               status == StreamingConnectionStatus.MediaRouterStreamNotFound ||
               status == StreamingConnectionStatus.Blocked ||
               status == StreamingConnectionStatus.StreamUnreachable ||
               status == StreamingConnectionStatus.StreamLost ||
               status == StreamingConnectionStatus.ConnectionNotSuccessful ||
               status == StreamingConnectionStatus.UnauthorizedToken;
    }

    /// <summary>
    /// Tells if the player connection status is in loading.
    /// </summary>
    /// <param name="status">The streaming connection status.</param>
    /// <returns><see langword="true"/> if it is a loading state; <see langword="false"/> otherwise.</returns>
    public static bool IsLoading(this StreamingConnectionStatus status)
    {
        // ConnectingToRedirector counts as loading but has no text in GetStreamingStatus.
        return status == StreamingConnectionStatus.Buffering ||
               status == StreamingConnectionStatus.ConnectingToArchiver ||
               status == StreamingConnectionStatus.RequestingLiveStream ||
               status == StreamingConnectionStatus.AnalyzingStream ||
               status == StreamingConnectionStatus.WaitingForDownload ||
               status == StreamingConnectionStatus.RequestingLocalPlaybackStream ||
               status == StreamingConnectionStatus.RequestingRemotePlaybackStream ||
               status == StreamingConnectionStatus.ConnectingToMediaRouter ||
               status == StreamingConnectionStatus.ConnectingToUnit ||
               status == StreamingConnectionStatus.ConnectingToRedirector ||
               status == StreamingConnectionStatus.SearchingArchives ||
               status == StreamingConnectionStatus.ReadingArchives ||
               status == StreamingConnectionStatus.AwaitingSynchronizedTime ||
               status == StreamingConnectionStatus.Initializing ||
               status == StreamingConnectionStatus.RequestingEncryption ||
               status == StreamingConnectionStatus.DecodingStream;
    }

    /// <summary>
    /// Tells if the player connection status is playing.
    /// </summary>
    /// <param name="status">The streaming connection status.</param>
    /// <returns><see langword="true"/> if it is a playing state; <see langword="false"/> otherwise.</returns>
    public static bool IsPlaying(this StreamingConnectionStatus status)
    {
        // BufferingCompleted counts as playing even though it is not Streaming.
        return status == StreamingConnectionStatus.Streaming ||
               status == StreamingConnectionStatus.BufferingCompleted;
    }
}
