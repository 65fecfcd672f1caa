/*
 * Manages calls keyed by Guid: it starts outgoing calls by extension, handles incoming requests
 * and VoIP pushes, holds, unholds and hangs up, and reports state and video track changes.
 */
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Data.Notifications;
using Lantedor.Mobile.Core.WebRtc;

using System;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;

/// <summary>
/// Both delegates pass the call id first so one handler can tell which call changed.
/// </summary>
public delegate void CallStateChangedHandler(Guid callId, CallInfo callState);
public delegate void VideoStreamTrackChangedHandler(Guid callId, IMediaStreamTrack videoStream);

public interface ICallService
{
    bool HasActiveCall();

    CallInfo GetActiveCallInfo();

    Task HangUpAsync(Guid callId);

    Task<bool> StartCallAsync(int calleeExtension, CallMode callMode);

    Task<bool> HoldAsync(Guid callId);

    Task<bool> UnholdAsync(Guid callId);

    IMediaStreamTrack GetVideoStreamTrack(Guid callId);

    Task ProcessIncomingCallAsync(IncomingCallRequest incomingCallRequest);

    Task<bool> ProcessVoIPPushNotificationAsync(IncomingVoIPPushCallRequest incomingCallRequest);

    Task NavigateToActiveCallAsync();

    event CallStateChangedHandler CallStateChanged;
    event VideoStreamTrackChangedHandler VideoStreamTrackChanged;
}
