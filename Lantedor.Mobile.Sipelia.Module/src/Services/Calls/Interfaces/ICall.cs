/*
 * Represents one call: its ids, remote contact, direction, state with a reason and start times,
 * video track and mode, plus actions to launch, answer, hold, unhold, reject or end it, with
 * asynchronous disposal.
 */
using Lantedor.Mobile.Sipelia.Data.API;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Mobile.Core.WebRtc;

using System;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;

public interface ICall : IAsyncDisposable
{
    /// <summary>
    /// StateChanged carries no arguments, so handlers read State, StateReason and UtcStateStartTime
    /// themselves.
    /// </summary>
    event EventHandler StateChanged;
    event EventHandler<IMediaStreamTrack> VideoTrackChanged;

    Guid CallId { get; }
    BridgeId BridgeId { get; }
    Contact OtherSide { get; }
    CallState State { get; }
    string StateReason { get; }
    CallDirection Direction { get; }
    IMediaStreamTrack VideoStreamTrack { get; }
    DateTime UtcStartTime { get; }
    DateTime UtcStateStartTime { get; }
    bool SendsLocalVideo { get; }
    CallMode CallMode { get; }

    Task<bool> TryLaunchAsync();

    Task HangupAsync();

    Task<bool> HoldAsync();

    Task<bool> UnholdAsync();

    /// <summary>
    /// Unlike the other actions, reject takes the bridge id as a string together with a RejectCode.
    /// </summary>
    Task RejectAsync(string bridgeId, RejectCode rejectReason);

    Task<bool> CreateIncomingCallAsync(string bridgeId, string sdpOffer);

    Task<bool> AnswerIncomingCallAsync();

    void SetCallInErrorWithReason(string reason);
}
