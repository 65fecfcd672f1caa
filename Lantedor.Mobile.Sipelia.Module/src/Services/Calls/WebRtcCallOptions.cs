/*
 * Init-only call settings: optional callbacks for video tracks, audio tracks and call-state
 * changes, plus a dispose flag that defaults to true.
 */
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Sipelia.Data.Domain;

namespace Lantedor.Mobile.Sipelia.Services.Calls;

public record WebRtcCallOptions
{
    public Action<IMediaStreamTrack>? OnVideoTrack { get; init; }

    public Action<IMediaStreamTrack>? OnAudioTrack { get; init; }

    public Action<CallState>? OnCallStateChanged { get; init; }

    public bool IgnoreRemainingSignalingMessagesOnDispose { get; init; } = true;
}
