/*
 * Runs one WebRTC call from setup to teardown, tying a peer connection, a signaling service and
 * the local camera and microphone services together. The constructor subscribes to their events
 * and builds a processing queue whose handler dispatches each signaling message to SDP or
 * ICE-candidate handling. Candidates that arrive before a remote description are buffered and then
 * flushed once ProcessSdp applies one. Outgoing calls start with LaunchAsync sending an offer;
 * incoming calls queue the offer with SetRemoteOffer, and AnswerAsync waits briefly for it to be
 * applied before answering. Every state change goes through the CallState setter, which stops
 * accepting changes once IsCompleted reports the current state.
 */
#nullable disable

namespace Lantedor.Mobile.Sipelia.Services.Calls
{
    using System.Diagnostics.CodeAnalysis;
    using Lantedor.Mobile.Core.Data;
    using Lantedor.Mobile.Core.Services.WebRtc;
    using Lantedor.Mobile.Core.WebRtc;
    using Lantedor.Mobile.Sipelia.Data.API;
    using Lantedor.Mobile.Sipelia.Data.Domain;
    using Lantedor.Mobile.Sipelia.Data.Signaling;
    using Lantedor.Mobile.Sipelia.Extensions;
    using Lantedor.Mobile.Sipelia.Helpers;
    using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
    using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
    using Lantedor.Mobile.Sipelia.Services.Signaling.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// Handles a call on its whole life cycle
    /// It creates the offer and handles the signaling messages once the call has been launched
    /// </summary>
    internal class WebRtcCall : IWebRtcCall, IAsyncDisposable
    {
        /// <summary>
        /// Stream id shared by every track that AddTrackAsync adds to the peer connection.
        /// </summary>
        public const string DefaultStreamId = "stream0";
        /// <summary>
        /// Upper bound, in milliseconds, that AnswerAsync waits for the remote offer to be applied;
        /// 1_000 is one second.
        /// </summary>
        public const int ANSWER_TIMEOUT_MS = 1_000;
        private readonly IWebRtcPeerConnection _peerConnection;
        private readonly ISignalingService _signalingService;
        private readonly IWebRtcCameraStateControllerService _cameraService;
        private readonly IWebRtcMicrophoneControllerService _microphoneService;
        private readonly WebRtcCallOptions _webRtcCallOptions;
        private readonly ILogger _logger;
        /// <summary>
        /// Run in DisposeAsync after the queue and signaling service are disposed and before the
        /// peer connection is closed.
        /// </summary>
        private readonly ICollection<Action> _disposeActions;
        private readonly ProcessingQueue<SignalingMessage> _signalingMessageQueue;
        /// <summary>
        /// Holds remote candidates received while the peer connection has no remote description, in
        /// arrival order, until ProcessSdp drains them.
        /// </summary>
        private readonly Queue<RtcIceCandidate> _bufferedCandidates = new Queue<RtcIceCandidate>();
        private CallState _callState;
        private readonly CallDirection _callDirection;
        /// <summary>
        /// Set by AddTrackAsync for a video track; while it is null, OnLocalMediaTrackChanged
        /// replaces nothing.
        /// </summary>
        private IRtcRtpSender _videoRtpSender;
        /// <summary>
        /// Raised at the end of ProcessSdp; AnswerAsync attaches a handler only for the span of its
        /// wait.
        /// </summary>
        private EventHandler OnRemoteDescriptionAdded;

        public CallState CallState
        {
            get => _callState;

            private set
            {
                // Repeated values and any change after a completed state are dropped without
                // logging or callback, e.g. HangupAsync sets Ended, and a later ICE Closed mapping
                // to Ended does nothing.
                if (value == _callState || _callState.IsCompleted())
                {
                    return;
                }

                _callState = value;
                _logger.LogDebug("CallState has changed to {_callState}", _callState);
                // The callback is invoked inline from the setter, so it runs on whatever path made
                // the transition: an event handler, the queue or a public method.
                _webRtcCallOptions?.OnCallStateChanged?.Invoke(_callState);
            }
        }

        public bool SendsLocalVideo { get; init; }

        public WebRtcCall(IWebRtcPeerConnection peerConnection, ISignalingService signalingService, IWebRtcCameraStateControllerService cameraService, IWebRtcMicrophoneControllerService microphoneService, WebRtcCallOptions webRtcCallOptions, bool sendsLocalVideo, ILogger<WebRtcCall> logger, ICollection<Action> disposeActions, CallDirection callDirection)
        {
            _peerConnection = peerConnection;
            _signalingService = signalingService;
            _cameraService = cameraService;
            _microphoneService = microphoneService;
            _webRtcCallOptions = webRtcCallOptions;
            SendsLocalVideo = sendsLocalVideo;
            _logger = logger;
            _disposeActions = disposeActions;
            // Handlers attached here are removed in DisposeAsync by UnregisterSubscriptions.
            RegisterSubscriptions();
            // Match dispatches on the message kind: a session description goes to
            // HandleSdpMessage, a candidate to HandleIceCandidateMessage.
            _signalingMessageQueue = new ProcessingQueue<SignalingMessage>(async signalingMessage =>
            {
                await signalingMessage.Match(
                    HandleSdpMessage,
                    HandleIceCandidateMessage
                );
            }, async exception =>
            {
                _logger.LogError(exception, "An error occured while processing a signaling message");
                return await Task.FromResult(true);
            }) { IgnoreRemainingItemsOnDispose = webRtcCallOptions.IgnoreRemainingSignalingMessagesOnDispose };
            _callDirection = callDirection;
        }

        public async ValueTask DisposeAsync()
        {
            // Teardown order: queue, signaling service, event handlers, dispose actions, and
            // finally the peer connection.
            await _signalingMessageQueue.DisposeAsync();
            await _signalingService.DisposeAsync();
            UnregisterSubscriptions();

            foreach (var action in _disposeActions)
            {
                action();
            }

            // Handlers were removed above, so an ICE Closed state raised while closing no longer
            // reaches CallState.
            await _peerConnection.Close();
        }

        private void RegisterSubscriptions()
        {
            _peerConnection.OnIceConnectionStateChange += PeerConnection_OnIceConnectionStateChange;
            _peerConnection.OnIceCandidate += PeerConnection_OnIceCandidate;
            _peerConnection.AddStream += PeerConnection_AddStream;
            _signalingService.CallRinging += OnCallRingingReceived;
            _signalingService.MessageReceived += SignalingService_MessageReceived;
            _signalingService.CallEnded += OnCallEndedReceived;
            _signalingService.CallRejected += OnCallRejectedReceived;
            _signalingService.CallHeld += OnCallHoldReceived;
            _signalingService.CallUnheld += OnCallUnheldReceived;
            _cameraService.MediaTrackChanged += OnLocalMediaTrackChanged;
        }

        private void UnregisterSubscriptions()
        {
            _peerConnection.OnIceConnectionStateChange -= PeerConnection_OnIceConnectionStateChange;
            _peerConnection.OnIceCandidate -= PeerConnection_OnIceCandidate;
            _peerConnection.AddStream -= PeerConnection_AddStream;
            _signalingService.MessageReceived -= SignalingService_MessageReceived;
            _signalingService.CallRinging -= OnCallRingingReceived;
            _signalingService.CallEnded -= OnCallEndedReceived;
            _signalingService.CallRejected -= OnCallRejectedReceived;
            _signalingService.CallHeld -= OnCallHoldReceived;
            _signalingService.CallUnheld -= OnCallUnheldReceived;
            _cameraService.MediaTrackChanged -= OnLocalMediaTrackChanged;
        }

        private void PeerConnection_AddStream(object sender, MediaStreamEvent mediaStreamEvent)
        {
            // Only the first video track and the first audio track of a remote stream are handed
            // to the option callbacks.
            SetTrackOnListener(mediaStreamEvent.Stream.GetVideoTracks(), _webRtcCallOptions.OnVideoTrack, "video", _logger);
            SetTrackOnListener(mediaStreamEvent.Stream.GetAudioTracks(), _webRtcCallOptions.OnAudioTrack, "audio", _logger);
        }

        internal static void SetTrackOnListener(IMediaStreamTrack[] tracks, Action<IMediaStreamTrack> callback, string trackKind, ILogger logger)
        {
            // An empty array gives null and no callback; with three tracks the first is forwarded
            // and a warning logged. A null callback skips delivery but the warning still fires.
            var track = tracks.FirstOrDefault();

            if (track != null)
            {
                callback?.Invoke(track);
            }

            if (tracks.Length > 1)
            {
                logger.LogWarning("Got more than 1 {TrackKind} track, dropping all but the first one", trackKind);
            }
        }

        /// <summary>
        /// Called when an ICE candidate is found. Relay it to the server which will
        /// send it to the client
        /// </summary>
        private void PeerConnection_OnIceCandidate(object b, RtcIceCandidateEvent rtcIceCandidateEvent)
        {
            // Local candidates are converted and sent at once; only incoming candidates are ever
            // buffered.
            SignalingMessage signalingMessage = SignalingMessage.CreateCandidateMessage(
                rtcIceCandidateEvent.Candidate.FromWebRtcDefinition()
            );
            _signalingService.SendIceCandidate(signalingMessage);
        }

        /// <summary>
        /// Handle the connection status of the ice agents
        /// </summary>
        private void PeerConnection_OnIceConnectionStateChange(object b, IceConnectionStateChangeEvent iceConnectionStateChangeEvent)
        {
            // New, Checking and Disconnected keep the current state, so a disconnect does not end
            // the call; Connected and Completed become Ongoing unless held; Failed becomes Error,
            // Closed becomes Ended. An unknown value throws inside the event handler.
            var callState = iceConnectionStateChangeEvent.IceConnectionState switch
            {
                IceConnectionState.New => CallState,
                IceConnectionState.Checking => CallState,
                IceConnectionState.Connected => GetCallStateIfNotHeld(),
                IceConnectionState.Completed => GetCallStateIfNotHeld(),
                IceConnectionState.Failed => CallState.Error,
                IceConnectionState.Disconnected => CallState,
                IceConnectionState.Closed => CallState.Ended,
                _ => throw new ArgumentOutOfRangeException(nameof(iceConnectionStateChangeEvent))
            };

            // Goes through the setter, so nothing happens if the state is unchanged or already
            // completed.
            CallState = callState;
            _logger.LogDebug("Peer connection state has changed to {CallState}", CallState);
        }

        private async Task HandleSdpMessage(SessionDescription sessionDescription)
        {
            var rtcSessionDescription = sessionDescription.ToWebRtcDefinition();
            switch (rtcSessionDescription.Type)
            {
                // Failures while applying an offer are logged here; failures on an answer
                // propagate to the queue's error handler.
                case RtcSdpType.Offer:
                    try
                    {
                        await ProcessSdp(rtcSessionDescription);
                    }
                    catch (Exception exception)
                    {
                        _logger.LogError(exception, "An error occured while sending an answer");
                    }
                    break;
                case RtcSdpType.Answer:
                    await ProcessSdp(rtcSessionDescription);
                    break;
                default:
                    _logger.LogWarning("Unhandled message type {RtcSessionDescriptionType}", rtcSessionDescription.Type);
                    break;
            }
        }

        /// <summary>
        /// Used when ICE connects: Ringing or Connecting become Ongoing, while any held state is
        /// kept, so an ICE reconnect during a hold does not resume the call.
        /// </summary>
        private CallState GetCallStateIfNotHeld() => CallState switch
        {
            CallState.Ongoing => CallState.Ongoing,
            // Don't override holds
            CallState.LocallyHeld => CallState.LocallyHeld,
            CallState.RemotelyHeld => CallState.RemotelyHeld,
            CallState.MutuallyHeld => CallState.MutuallyHeld,
            _ => CallState.Ongoing
        };

        private async Task ProcessSdp(RtcSessionDescription rtcSessionDescription)
        {
            // Only outgoing calls move to Connecting on receiving SDP; incoming calls were already
            // set to Connecting by SetRemoteOffer or AnswerAsync.
            if (_callDirection == CallDirection.Outgoing)
            {
                CallState = CallState.Connecting;
            }
            // The remote description is set before buffered candidates are added, because
            // HandleIceCandidateMessage only adds candidates directly once one exists.
            await _peerConnection.SetRemoteDescription(rtcSessionDescription);
            while (_bufferedCandidates.Count > 0)
            {
                await _peerConnection.AddIceCandidate(_bufferedCandidates.Dequeue());
            }

            // Raised after the flush; AnswerAsync's handler reacts only when the signaling state
            // is HaveRemoteOffer, so an applied answer does not complete it.
            OnRemoteDescriptionAdded?.Invoke(this, new EventArgs());
        }

        private async Task HandleIceCandidateMessage(Data.Signaling.IceCandidate iceCandidate)
        {
            var candidate = iceCandidate.ToWebRtcDefinition();

            // Runs from the queue handler, like ProcessSdp, so a candidate is either buffered or
            // added with the description in place.
            if (_peerConnection.RemoteDescription == null)
            {
                _bufferedCandidates.Enqueue(candidate);
            }
            else
            {
                await _peerConnection.AddIceCandidate(candidate);
            }
        }

        private void SignalingService_MessageReceived(object b, SignalingMessage signalingMessage)
        {
            // Logging happens here, while the message is handled later by the queue; a failure to
            // enqueue is logged rather than thrown back into the signaling service's event.
            _logger.LogInformation("WebRtcCall received signaling message. Details - Type: {SignalingMessageType}, Ice Candidate: {IceCandidate} ", signalingMessage.Type, signalingMessage.IceCandidate);
            try
            {
                _signalingMessageQueue.Add(signalingMessage);
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "An error occured while adding to the signaling message queue");
            }
        }

        public async Task AddTrackAsync(IMediaStreamTrack track)
        {
            if (track == null)
            {
                _logger.LogWarning("track to add cannot be null");
                return;
            }

            // Every track goes under DefaultStreamId. The comparison ignores case, so "Video"
            // matches; if several video tracks are added, the last sender is kept.
            var rtpsender = await _peerConnection.AddTrack(track, new[] { DefaultStreamId });
            if (string.Compare(track.Kind, "video", ignoreCase: true) == 0)
            {
                _videoRtpSender = rtpsender;
            }
        }

        /// <summary>
        /// Goes through the setter, so an end event after another completed state is ignored.
        /// </summary>
        private void OnCallEndedReceived(object sender, EventArgs e) => CallState = CallState.Ended;

        private void OnCallRejectedReceived(object sender, EventArgs e) => CallState = CallState.Rejected;

        /// <summary>
        /// Remote hold: Ongoing becomes RemotelyHeld and local media is held; LocallyHeld becomes
        /// MutuallyHeld with media already held; any other state only logs.
        /// </summary>
        private void OnCallHoldReceived(object sender, EventArgs e)
        {
            switch (CallState)
            {
                case CallState.Ongoing:
                    CallState = CallState.RemotelyHeld;
                    HoldMedias();
                    break;
                case CallState.LocallyHeld:
                    CallState = CallState.MutuallyHeld;
                    break;
                default:
                    _logger.LogWarning("Couldn't hold call on call state {CallState}", CallState);
                    break;
            }
        }

        /// <summary>
        /// Remote resume: MutuallyHeld becomes LocallyHeld and media stays held for the local hold;
        /// RemotelyHeld becomes Ongoing and media resumes.
        /// </summary>
        private void OnCallUnheldReceived(object sender, EventArgs e)
        {
            switch (CallState)
            {
                case CallState.MutuallyHeld:
                    CallState = CallState.LocallyHeld;
                    break;
                case CallState.RemotelyHeld:
                    CallState = CallState.Ongoing;
                    UnholdMedias();
                    break;
                default:
                    _logger.LogWarning("Couldn't resume call on call state {CallState}", CallState);
                    break;
            }
        }

        /// <summary>
        /// Creates the offer on the peer connection and sends it through the signaling service
        /// </summary>
        public async Task<Result<BridgeId>> LaunchAsync(int extension)
        {
            // Only a fresh peer connection can launch; a second call on the same connection
            // throws.
            if (_peerConnection.ConnectionState != PeerConnectionState.New)
            {
                throw new InvalidOperationException($"PeerConnection is not in state New but in state {_peerConnection.ConnectionState}");
            }

            // Ringing is set before the offer exists; both receive flags in the offer options are
            // false.
            CallState = CallState.Ringing;
            // Caller starts the workflow by launching an offer
            var sessionDescription = await _peerConnection.CreateOffer(new RtcOfferOptions(offerToReceiveVideo: false, offerToReceiveAudio: false));
            await _peerConnection.SetLocalDescription(sessionDescription);
            SignalingMessage signalingMessage = SignalingMessage.CreateSdpMessage(sessionDescription.FromWebRtcDefinition());
            // The signaling service's result, carrying the bridge id, is returned unchanged.
            return await _signalingService.SendOfferAsync(signalingMessage, extension);
        }

        public async Task HangupAsync()
        {
            // A completed call sends no hangup; otherwise the hangup is sent first and Ended is
            // set only after it returns.
            if (CallState.IsCompleted())
            {
                return;
            }

            await _signalingService.SendHangupAsync();
            CallState = CallState.Ended;
        }

        private void OnCallRingingReceived(object sender, EventArgs e)
        {
            // A ringing event after the call completed leaves the state unchanged.
            if (CallState.IsCompleted())
            {
                return;
            }

            CallState = CallState.Ringing;
        }

        private void OnLocalMediaTrackChanged(object sender, IMediaStreamTrack e)
        {
            // A null track from the camera service is logged and ignored.
            if (e == null)
            {
                _logger.LogWarning("Track to replace cannot be null");
                return;
            }

            // With no video sender the result is null and nothing is logged; only an explicit
            // false result logs a warning.
            var replaceTrackResult = _videoRtpSender?.ReplaceTrack(e);
            if (replaceTrackResult != null && !replaceTrackResult.Value)
            {
                _logger.LogWarning("An error occured while replacing video track");
            }
        }

        public void SetRemoteOffer(string sdpOffer)
        {
            // Null or empty offers are rejected before the connection state is checked.
            if (String.IsNullOrEmpty(sdpOffer)) throw new ArgumentException("Invalid call offer");

            if (_peerConnection.ConnectionState != PeerConnectionState.New)
            {
                throw new InvalidOperationException($"PeerConnection is not in state New but in state {_peerConnection.ConnectionState}");
            }

            // The offer is not applied here: it is wrapped as an SDP message and queued, so
            // HandleSdpMessage applies it in order with other signaling messages.
            CallState = CallState.Connecting;
            var signalingMessage = SignalingMessage.CreateSdpMessage(new RtcSessionDescription(RtcSdpType.Offer, sdpOffer).FromWebRtcDefinition());
            try
            {
                _signalingMessageQueue.Add(signalingMessage);
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "An error occured while adding to the signaling message's queue");
            }
        }

        public async Task<bool> AnswerAsync()
        {
            _logger.LogInformation("Answer async was requested");
            CallState = CallState.Connecting;

            // Completed by the handler below once ProcessSdp has applied a remote offer.
            var tcs = new TaskCompletionSource<EventArgs>();

            EventHandler onRemoteDescriptionAdded = (sender, args) =>
            {
                if (_peerConnection.SignalingState == SignalingState.HaveRemoteOffer)
                {
                    tcs.SetResult(args);
                }
            };
            OnRemoteDescriptionAdded += onRemoteDescriptionAdded;

            // The handler is attached before this check, so an offer applied right after the check
            // still completes the wait; if the offer is already in place there is no wait.
            if (_peerConnection.SignalingState != SignalingState.HaveRemoteOffer)
            {
                _logger.LogInformation("Awaiting parsing of the offer before we generate the answer.");
                await tcs.Task.WithTimeout(ANSWER_TIMEOUT_MS);
            }

            // Detached after the wait so later remote descriptions do not touch this completion
            // source.
            OnRemoteDescriptionAdded -= onRemoteDescriptionAdded;

            try
            {
                _logger.LogInformation("Generating the answer");
                // Errors while creating, applying or sending the answer are logged and the method
                // returns false; otherwise the result of SendAnswerAsync is returned.
                var answerSdp = await _peerConnection.CreateAnswer();
                await _peerConnection.SetLocalDescription(answerSdp);

                SignalingMessage signalingMessage = SignalingMessage.CreateSdpMessage(answerSdp.FromWebRtcDefinition());
                return await _signalingService.SendAnswerAsync(signalingMessage);

            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "An error occured while generating the answer");
            }

            return false;
        }

        /// <summary>
        /// Local hold: Ongoing becomes LocallyHeld, RemotelyHeld becomes MutuallyHeld, and media is
        /// held in both; other states return false and send nothing. The state changes before the
        /// hold is sent.
        /// </summary>
        public Task<bool> HoldAsync()
        {
            switch (CallState)
            {
                case CallState.Ongoing:
                    CallState = CallState.LocallyHeld;
                    HoldMedias();
                    break;
                case CallState.RemotelyHeld:
                    CallState = CallState.MutuallyHeld;
                    HoldMedias();
                    break;
                default:
                    return Task.FromResult(false);
            }

            return _signalingService.SendHoldAsync();
        }

        /// <summary>
        /// Local resume: LocallyHeld becomes Ongoing with media resumed; MutuallyHeld becomes
        /// RemotelyHeld and media stays held while the remote side still holds.
        /// </summary>
        public Task<bool> UnholdAsync()
        {
            switch (CallState)
            {
                case CallState.LocallyHeld:
                    CallState = CallState.Ongoing;
                    UnholdMedias();
                    break;
                case CallState.MutuallyHeld:
                    CallState = CallState.RemotelyHeld;
                    break;
                default:
                    return Task.FromResult(false);
            }

            return _signalingService.SendUnholdAsync();
        }

        /// <summary>
        /// The reject is sent whatever the current state; the setter leaves the state as it is if
        /// it is already completed.
        /// </summary>
        public Task<bool> RejectAsync(RejectCode rejectCode)
        {
            CallState = CallState.Rejected;
            return _signalingService.SendRejectAsync(rejectCode);
        }

        /// <summary>
        /// Holds microphone and camera together; UnholdMedias reverses both. Only the hold and
        /// resume transitions call these.
        /// </summary>
        private void HoldMedias()
        {
            _microphoneService.HoldTrack(true);
            _cameraService.HoldTrack(true);
        }

        private void UnholdMedias()
        {
            _microphoneService.HoldTrack(false);
            _cameraService.HoldTrack(false);
        }
    }

    public class WebRtcCallException : Exception
    {
        public WebRtcCallException(string message) : base(message)
        {
        }
    }
}
