/*
 * Wraps one WebRtc call session and tracks its direction, state, timing and remote video track. An
 * outgoing call is built and started by TryLaunchAsync. An incoming call is built by
 * CreateIncomingCallAsync and then answered or rejected. Both paths pass GetCallOptions to the
 * factory, so state and video callbacks from the underlying call arrive in OnCallStateChanged and
 * OnVideoTrackChanged, which update properties and raise this object's events. Hold, unhold and
 * answer report false while no underlying call exists; hangup then only marks the call ended.
 */
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Sipelia.Data.API;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Extensions;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Microsoft.Extensions.Logging;
using System;

namespace Lantedor.Mobile.Sipelia.Services.Calls;

public class Call : ICall
{
    private IWebRtcCall _webRtcCall;
    private IWebRtcCallFactory _webRtcCallFactory;
    private ILogger _logger;
    private CallState _state;

    #region ICall implementation

    public event EventHandler StateChanged;
    public event EventHandler<IMediaStreamTrack>? VideoTrackChanged;

    public Guid CallId { get; }
    public BridgeId BridgeId { get; private set; }
    public Contact OtherSide { get; }
    public string StateReason { get; private set; }
    public CallMode CallMode { get; init; } = CallMode.VoiceAndVideo;
    /// <summary>
    /// Stays false until an underlying call has been created.
    /// </summary>
    public bool SendsLocalVideo => _webRtcCall?.SendsLocalVideo ?? false;
    
    public CallState State
    {
        get => _state;

        // Because of this guard, SetCallInErrorWithReason and OnCallStateChanged cannot move a
        // call out of a completed state.
        set
        {
            // Don't change if the new state is the same or if the call is completed
            if (_state == value || _state.IsCompleted())
            {
                return;
            }

            _state = value;
            StateChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public IMediaStreamTrack? VideoStreamTrack { get; private set; }
    public DateTime UtcStartTime { get; private set; }
    public DateTime UtcStateStartTime { get; private set; }

    public CallDirection Direction { get; private set; }

    #endregion

    public Call(IWebRtcCallFactory webRtcCallFactory, Contact contact, ILogger<Call> logger, Guid callId, CallMode callMode)
    {
        CallId = callId;
        OtherSide = contact;
        _webRtcCallFactory = webRtcCallFactory ?? throw new ArgumentNullException(nameof(webRtcCallFactory));
        _logger = logger;
        // Assigned through the setter, but no handler can be attached during construction, so no
        // listener observes this first state.
        State = CallState.Setup;
        CallMode = callMode;
    }

    /// <summary>
    /// Marks the call outgoing, creates the underlying call and launches it toward
    /// OtherSide.Extension. On success the launch result's value becomes BridgeId. The peripheral
    /// and permission exceptions propagate to the caller; WebRtcCameraService throws these when
    /// camera track creation fails. Any other error is logged and gives false.
    /// </summary>
    public async Task<bool> TryLaunchAsync()
    {
        Direction = CallDirection.Outgoing;

        try
        {
            _webRtcCall = await _webRtcCallFactory.CreateOutgoingCallAsync(GetCallOptions(), CallMode);
            var launchResult = await _webRtcCall.LaunchAsync(OtherSide.Extension);
            if(launchResult.IsSuccessful)
            {
                this.BridgeId = launchResult.Value;
            }

            return launchResult.IsSuccessful;
        }
        catch (SpecificPeripheralException)
        {
            throw;
        }
        catch (SpecificPermissionNotGrantedException)
        {
            throw;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error occurred while trying to launch a call");
        }

        return false;
    }

    /// <summary>
    /// The audio track callback is left null, while state and video changes are bound to this
    /// instance's handlers.
    /// </summary>
    private WebRtcCallOptions GetCallOptions()
    {
        return new WebRtcCallOptions
        {
            OnAudioTrack = null,
            OnCallStateChanged = OnCallStateChanged,
            OnVideoTrack = OnVideoTrackChanged
        };
    }

    /// <summary>
    /// Returns early for a completed call, so the reason recorded for an already-finished call is
    /// not overwritten.
    /// </summary>
    public void SetCallInErrorWithReason(string message)
    {
        if(State.IsCompleted())
            return;

        StateReason = message;
        State = CallState.Error;
    }

    private void OnVideoTrackChanged(IMediaStreamTrack videoTrack)
    {
        VideoStreamTrack = videoTrack;
        VideoTrackChanged?.Invoke(this, videoTrack);
    }

    /// <summary>
    /// When no underlying call was ever created there is nothing to release, so an
    /// already-completed ValueTask is returned.
    /// </summary>
    public ValueTask DisposeAsync() => _webRtcCall?.DisposeAsync() ?? new ValueTask(Task.CompletedTask);

    /// <summary>
    /// UtcStateStartTime is refreshed on every callback, even when the State setter ignores the
    /// value. UtcStartTime is set once, at the first reported state ordered at or after Ongoing.
    /// Example: a Setup callback stamps only the state time; the first Ongoing callback copies that
    /// same timestamp into UtcStartTime, and later callbacks leave it alone.
    /// </summary>
    private void OnCallStateChanged(CallState callState)
    {
        UtcStateStartTime = DateTime.UtcNow;
        if (UtcStartTime == default && callState >= CallState.Ongoing)
        {
            UtcStartTime = UtcStateStartTime;
        }

        State = callState;
    }

    /// <summary>
    /// With no underlying call, the call is ended locally. Otherwise State is not touched here and
    /// changes only if the underlying call reports a new state through OnCallStateChanged.
    /// </summary>
    public Task HangupAsync()
    {
        if (_webRtcCall == null)
        {
            State = CallState.Ended;
            return Task.CompletedTask;
        }

        return _webRtcCall.HangupAsync();
    }

    public Task<bool> HoldAsync()
    {
        if (_webRtcCall == null)
            return Task.FromResult(false);

        return _webRtcCall.HoldAsync();
    }

    public Task<bool> UnholdAsync()
    {
        if (_webRtcCall == null)
            return Task.FromResult(false);

        return _webRtcCall.UnholdAsync();
    }

    /// <summary>
    /// Unlike TryLaunchAsync, exceptions from creation or from applying the SDP offer are not
    /// caught and reach the caller. When it returns, the result is always true.
    /// </summary>
    public async Task<bool> CreateIncomingCallAsync(string bridgeId, string sdpOffer)
    {
        Direction = CallDirection.Incoming;
        _webRtcCall = await _webRtcCallFactory.CreateIncomingCallAsync(bridgeId, GetCallOptions(), CallMode);
        _webRtcCall.SetRemoteOffer(sdpOffer);
        return true;
    }

    /// <summary>
    /// Requires CreateIncomingCallAsync to have run first, because _webRtcCall is dereferenced
    /// without a null check.
    /// </summary>
    public Task RejectAsync(string bridgeId, RejectCode reason) => _webRtcCall.RejectAsync(reason);

    public Task<bool> AnswerIncomingCallAsync() => _webRtcCall?.AnswerAsync() ?? Task.FromResult(false);

    public override string ToString()
    {
        // A null BridgeId prints as an empty value.
        return $"CallID={CallId}, BridgeID={BridgeId?.ToString()}, Direction={Direction}, CallState={State}, StartTime={UtcStartTime}";
    }

}
