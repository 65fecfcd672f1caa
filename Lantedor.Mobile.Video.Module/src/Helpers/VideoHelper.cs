/*
 * Turns media gateway enums into localized display text for the video UI. Each method is a switch
 * that looks up one resource key per listed value through ResourcesProvider.GetString and returns
 * at once. Values without a case fall back in different ways: player states and stream usages
 * return their enum name, while streaming statuses return an empty string. No state is kept, so
 * the methods can be called in any order.
 */
using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Resources;

namespace Lantedor.Mobile.Video.Helpers;

/// <summary>
/// Helper methods for video.
/// </summary>
public static class VideoHelper
{
    /// <summary>
    /// Gets the player state string representation.
    /// </summary>
    /// <param name="state">The state.</param>
    /// <returns></returns>
    public static string GetPlayerState(PlayerState state)
    {
        // BeginReached, EndReached, InsufficientSecurityInformation and NoVideoSequenceAvailable
        // are the states VideoClientExtensions.ToVideoStreamingError maps to a specific error.
        // Together with Error, they are exactly the states PlayerStateExtensions.IsError reports,
        // so any state shown as failed has localized text here.
        switch (state)
        {
            case PlayerState.BeginReached:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_BEGIN_REACHED));
            case PlayerState.EndReached:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_END_REACHED));
            case PlayerState.InsufficientSecurityInformation:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STE_INSUFFICIENT_SECURITY_INFORMATION));
            case PlayerState.NoVideoSequenceAvailable:
                // NoVideoSequenceAvailable uses the no-recorded-video key rather than one named
                // after the state.
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STE_NO_RECORDED_VIDEO));
            case PlayerState.Playing:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_PLAYING));
            // AwaitingSynchronizedTime and Buffering use the same resource keys as the matching
            // statuses in GetStreamingStatus, so both sources show the same text.
            case PlayerState.AwaitingSynchronizedTime:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_AWAITING_SYNC_TIME));
            case PlayerState.Buffering:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_BUFFERING));
            // DelayedSeek has text here even though none of the PlayerStateExtensions predicates
            // include it.
            case PlayerState.DelayedSeek:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_DELAYED_SEEK));
            case PlayerState.Error:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_ERROR));
            // Paused and Stopped are the two states PlayerStateExtensions.IsStopped accepts, and
            // each has its own text.
            case PlayerState.Paused:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_PAUSED));
            // Rewinding, Starting and WaitingForArchiverData, together with Buffering and
            // AwaitingSynchronizedTime, are the states IsLoading reports, so every loading state
            // has localized text.
            case PlayerState.Rewinding:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_REWINDING));
            case PlayerState.Starting:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_STARTING));
            case PlayerState.Stopped:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_STOPPED));
            case PlayerState.WaitingForArchiverData:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_WAITING_FOR_ARCHIVER_DATA));
        }

        // Any state without a case returns its enum identifier, untranslated.
        return state.ToString();
    }

    /// <summary>
    /// Gets the streaming status string representation.
    /// </summary>
    /// <param name="status">The status.</param>
    /// <returns></returns>
    public static string GetStreamingStatus(StreamingConnectionStatus status)
    {
        // Every status that StreamingConnectionStatusExtensions counts as an error or as playing
        // has a case here. Of its loading statuses, only ConnectingToRedirector has none, so it
        // yields the empty string below.
        switch (status)
        {
            case StreamingConnectionStatus.AnalyzingStream:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_ANALYZING_STREAM));
            case StreamingConnectionStatus.ArchiverNotRunning:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_ARCHIVER_NOT_RUNNING));
            case StreamingConnectionStatus.AwaitingSynchronizedTime:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_AWAITING_SYNC_TIME));
            case StreamingConnectionStatus.Blocked:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_BLOCKED));
            case StreamingConnectionStatus.Buffering:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_BUFFERING));
            // BufferingCompleted, which IsPlaying treats as playing, has its own text, separate
            // from Streaming.
            case StreamingConnectionStatus.BufferingCompleted:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_BUFFERING_COMPLETED));
            case StreamingConnectionStatus.CameraNotRunning:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_CAMERA_NOT_RUNNING));
            case StreamingConnectionStatus.ConnectingToArchiver:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_CONNECTING_TO_ARCHIVER));
            case StreamingConnectionStatus.ConnectingToMediaRouter:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_CONNECTING_TO_MEDIAROUTER));
            case StreamingConnectionStatus.ConnectingToUnit:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_CONNECTING_TO_UNIT));
            case StreamingConnectionStatus.ConnectionNotSuccessful:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_CONNECTION_NOT_SUCCESSFUL));
            case StreamingConnectionStatus.CouldNotGetData:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_COULD_NOT_GET_DATA));
            case StreamingConnectionStatus.CouldNotGetDataFromUnit:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_COULD_NOT_GET_DATA_FROM_UNIT));
            case StreamingConnectionStatus.DatabaseUpgradeRequired:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_DATABASE_UPGRADE_REQUIRED));
            case StreamingConnectionStatus.DecodingStream:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_DECODING_STREAM));
            case StreamingConnectionStatus.Initializing:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_INITIALIZING));
            case StreamingConnectionStatus.MediaRouterStreamNotFound:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_MEDIA_ROUTER_STREAM_NOT_FOUND));
            case StreamingConnectionStatus.NotEnoughBandwidth:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_NOT_ENOUGH_BANDWITH));
            case StreamingConnectionStatus.ReadingArchives:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_READING_ARCHIVES));
            case StreamingConnectionStatus.RequestTimedOut:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_REQUEST_TIMED_OUT));
            case StreamingConnectionStatus.RequestingEncryption:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_REQUESTING_ENCRYPTION));
            case StreamingConnectionStatus.RequestingLiveStream:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_REQUESTING_LIVE_STREAM));
            // Local and remote playback requests share one resource key, so the user sees the same
            // text for either.
            case StreamingConnectionStatus.RequestingLocalPlaybackStream:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_REQUESTING_PLAYBACK_STREAM));
            case StreamingConnectionStatus.RequestingRemotePlaybackStream:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_REQUESTING_PLAYBACK_STREAM));
            case StreamingConnectionStatus.SearchingArchives:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_SEARCHING_ARCHIVES));
            case StreamingConnectionStatus.StreamLost:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_STREAM_LOST));
            case StreamingConnectionStatus.StreamUnreachable:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_STREAM_UNREACHABLE));
            case StreamingConnectionStatus.UnauthorizedToken:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_UNAUTHORIZED_TOKEN));
            case StreamingConnectionStatus.VirtualCameraNoOutput:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_VIRTUAL_CAMERA_NO_OUTPUT));
            case StreamingConnectionStatus.WaitingForDownload:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_WAITING_FOR_DOWNLOAD));
            case StreamingConnectionStatus.Streaming:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STE_LABEL_STREAMING));
        }

        // Unlike the other two methods, an unlisted status gives an empty string rather than its
        // enum name; for example, ConnectingToRedirector shows nothing.
        return string.Empty;
    }

    /// <summary>
    /// Gets the stream usage representation.
    /// </summary>
    /// <param name="usage">The usage.</param>
    /// <returns></returns>
    public static string GetStreamUsage(StreamUsage usage)
    {
        // Each of the five listed usages gets localized text.
        // VideoQualityExtensions.ToMediaStreamUsage turns a VideoStreamUsage into the StreamUsage
        // this method takes.
        switch (usage)
        {
            case StreamUsage.Live:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_LIVE));

            case StreamUsage.Recording:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_RECORDING));

            case StreamUsage.Remote:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_REMOTE));
            case StreamUsage.LowResolution:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_LOW_RESOLUTION));
            case StreamUsage.HighResolution:
                return ResourcesProvider.GetString(nameof(ResourcesKeys.STR_HIGH_RESOLUTION));
        }

        // Any other usage returns its enum name, untranslated.
        return usage.ToString();
    }
}
