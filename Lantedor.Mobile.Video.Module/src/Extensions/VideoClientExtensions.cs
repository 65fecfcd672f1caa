/*
 * Translates the media gateway's connection statuses and player states into VideoStreamingError
 * values, with one overload per source enum. Each overload is a direct case-by-case mapping that
 * falls back to VideoStreamingError.None, so callers can read None as "no specific error to
 * report" whichever enum they started from.
 */
using Lantedor.Media.Gateway.Client.Common;

namespace Lantedor.Mobile.Video.Extensions;

/// <summary>
/// Extensions for client video helpers.
/// </summary>
public static class VideoClientExtensions
{
    /// <summary>
    /// Converts the streaming status into video streaming error.
    /// </summary>
    /// <param name="streamingConnectionStatus">The streaming connection status.</param>
    /// <returns>The associated <see cref="VideoStreamingError"/></returns>
    public static VideoStreamingError ToVideoStreamingError(this StreamingConnectionStatus streamingConnectionStatus)
    {
        // Only failure statuses have a case, and each maps to the VideoStreamingError member of
        // the same name. Loading and playing statuses drop out of the switch, as do the failure
        // statuses RequestTimedOut, MediaRouterStreamNotFound and StreamLost, which have no case.
        switch (streamingConnectionStatus)
        {
            case StreamingConnectionStatus.ArchiverNotRunning:
                return VideoStreamingError.ArchiverNotRunning;
            case StreamingConnectionStatus.CameraNotRunning:
                return VideoStreamingError.CameraNotRunning;
            case StreamingConnectionStatus.CouldNotGetData:
                return VideoStreamingError.CouldNotGetData;
            case StreamingConnectionStatus.CouldNotGetDataFromUnit:
                return VideoStreamingError.CouldNotGetDataFromUnit;
            case StreamingConnectionStatus.DatabaseUpgradeRequired:
                return VideoStreamingError.DatabaseUpgradeRequired;
            case StreamingConnectionStatus.NotEnoughBandwidth:
                return VideoStreamingError.NotEnoughBandwidth;
            case StreamingConnectionStatus.VirtualCameraNoOutput:
                return VideoStreamingError.VirtualCameraNoOutput;
            case StreamingConnectionStatus.Blocked:
                return VideoStreamingError.Blocked;
            case StreamingConnectionStatus.StreamUnreachable:
                return VideoStreamingError.StreamUnreachable;
            case StreamingConnectionStatus.ConnectionNotSuccessful:
                return VideoStreamingError.ConnectionNotSuccessful;
            case StreamingConnectionStatus.UnauthorizedToken:
                return VideoStreamingError.UnauthorizedToken;
        }

        // This is the fallback for every status without a case; for example, Streaming returns
        // None.
        return VideoStreamingError.None;
    }

    /// <summary>
    /// Converts the playerstate into video streaming error.
    /// </summary>
    /// <param name="playerState">The player state.</param>
    /// <returns>The associated <see cref="VideoStreamingError"/></returns>
    public static VideoStreamingError ToVideoStreamingError(this PlayerState playerState)
    {
        // Only the four end-of-data and access states are mapped, each by name. PlayerState.Error,
        // the loading states and Playing have no case and fall through.
        switch (playerState)
        {
            case PlayerState.BeginReached:
                return VideoStreamingError.BeginReached;
            case PlayerState.EndReached:
                return VideoStreamingError.EndReached;
            case PlayerState.NoVideoSequenceAvailable:
                return VideoStreamingError.NoVideoSequenceAvailable;
            case PlayerState.InsufficientSecurityInformation:
                return VideoStreamingError.InsufficientSecurityInformation;
        }

        // This is the same fallback as in the status overload, so a player in PlayerState.Error
        // still yields None here.
        return VideoStreamingError.None;
    }
}
