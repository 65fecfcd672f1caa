// Stands in for the phone's WebRTC library (the platform's peer connections, camera and microphone tracks): no media flows, the offer/answer exchange and the connection states do.
using Lantedor.Mobile.Core.Services.WebRtc;
using Lantedor.Mobile.Core.WebRtc;

namespace Lantedor.Host.AppDevice;

/// <summary>
/// Creates the host's peer connections.
/// </summary>
public sealed class HostPeerConnectionFactory : IWebRtcPeerConnectionFactoryService
{
    public Task<IWebRtcPeerConnection> CreatePeerConnectionAsync(RtcConfiguration configuration) =>
        Task.FromResult<IWebRtcPeerConnection>(new HostPeerConnection(configuration));
}

/// <summary>
/// A peer connection without media: its descriptions list an audio section, and a video section
/// when a video track is sent or the other side sends video. Once both descriptions are set, it
/// gives one local candidate, connects and hands over the other side's stream.
/// </summary>
public sealed class HostPeerConnection : IWebRtcPeerConnection
{
    private readonly RtcConfiguration _configuration;
    private readonly List<IMediaStreamTrack> _localTracks = new();
    private RtcSessionDescription _localDescription;
    private bool _checking;

    public HostPeerConnection(RtcConfiguration configuration)
    {
        _configuration = configuration;
    }

    public event EventHandler<IceConnectionStateChangeEvent> OnIceConnectionStateChange;
    public event EventHandler<RtcIceCandidateEvent> OnIceCandidate;
    public event EventHandler<MediaStreamEvent> AddStream;

    public PeerConnectionState ConnectionState { get; private set; } = PeerConnectionState.New;

    public SignalingState SignalingState { get; private set; } = SignalingState.Stable;

    public RtcSessionDescription RemoteDescription { get; private set; }

    public Task<RtcSessionDescription> CreateOffer(RtcOfferOptions options) =>
        Task.FromResult(new RtcSessionDescription(RtcSdpType.Offer, Sdp(_localTracks.Any(t => t.Kind == "video") || options.OfferToReceiveVideo, "sendrecv")));

    public Task<RtcSessionDescription> CreateAnswer()
    {
        if (SignalingState != SignalingState.HaveRemoteOffer)
        {
            throw new InvalidOperationException("No remote offer to answer");
        }

        return Task.FromResult(new RtcSessionDescription(RtcSdpType.Answer, Sdp(HasVideo(RemoteDescription.Sdp), "sendrecv")));
    }

    public Task SetLocalDescription(RtcSessionDescription sessionDescription)
    {
        _localDescription = sessionDescription;
        // Any description is accepted in any signaling state, and an answer just returns to
        // Stable; WebRTC instead rejects a description that does not fit the current state, such
        // as an answer when no offer is pending.
        SignalingState = sessionDescription.Type == RtcSdpType.Offer ? SignalingState.HaveLocalOffer : SignalingState.Stable;
        Negotiated();
        return Task.CompletedTask;
    }

    public Task SetRemoteDescription(RtcSessionDescription sessionDescription)
    {
        if (string.IsNullOrEmpty(sessionDescription?.Sdp))
        {
            throw new ArgumentException("Empty session description");
        }

        RemoteDescription = sessionDescription;
        SignalingState = sessionDescription.Type == RtcSdpType.Offer ? SignalingState.HaveRemoteOffer : SignalingState.Stable;
        Negotiated();
        return Task.CompletedTask;
    }

    public Task AddIceCandidate(RtcIceCandidate candidate)
    {
        if (RemoteDescription == null)
        {
            throw new InvalidOperationException("A candidate needs a remote description");
        }

        // The candidate itself is never read or checked; only the missing remote description
        // fails, as it does in WebRTC.
        return Task.CompletedTask;
    }

    public Task<IRtcRtpSender> AddTrack(IMediaStreamTrack track, string[] streamIds)
    {
        _localTracks.Add(track);
        return Task.FromResult<IRtcRtpSender>(new Sender(this, track));
    }

    public Task Close()
    {
        ConnectionState = PeerConnectionState.Closed;
        SignalingState = SignalingState.Closed;
        return Task.CompletedTask;
    }

    /// <summary>
    /// With both descriptions in place, the connection is checked and established, as ICE would.
    /// </summary>
    private void Negotiated()
    {
        if (ConnectionState != PeerConnectionState.New && ConnectionState != PeerConnectionState.Connecting)
        {
            return;
        }

        ConnectionState = PeerConnectionState.Connecting;
        // Connecting is raised only once per connection, so a later offer/answer round sets
        // descriptions but does not repeat the checks, unlike WebRTC's renegotiation.
        if (_localDescription == null || RemoteDescription == null || _checking)
        {
            return;
        }

        _checking = true;

        var server = _configuration.IceServers.FirstOrDefault()?.Url ?? "host";
        var remoteHasVideo = HasVideo(RemoteDescription.Sdp);
        Task.Run(async () =>
        {
            // Exactly one fixed loopback host candidate is raised, whatever the ICE servers give;
            // the first server's Url only appears in its text, while WebRTC gathers candidates
            // from the device's interfaces and servers.
            OnIceCandidate?.Invoke(this, new RtcIceCandidateEvent(new RtcIceCandidate($"candidate:1 1 udp 2122260223 127.0.0.1 9 typ host ({server})", "0", 0)));
            OnIceConnectionStateChange?.Invoke(this, new IceConnectionStateChangeEvent(IceConnectionState.Checking));
            await Task.Delay(100);
            if (ConnectionState == PeerConnectionState.Closed)
            {
                return;
            }

            ConnectionState = PeerConnectionState.Connected;
            OnIceConnectionStateChange?.Invoke(this, new IceConnectionStateChangeEvent(IceConnectionState.Connected));
            AddStream?.Invoke(this, new MediaStreamEvent(new Stream(remoteHasVideo)));
        });
    }

    private static bool HasVideo(string sdp) =>
        (sdp ?? string.Empty).Split('\n').Any(line => line.StartsWith("m=video ") && !line.StartsWith("m=video 0 "));

    private static string Sdp(bool video, string direction)
    {
        var sdp = "v=0\r\no=- 1 1 IN IP4 127.0.0.1\r\ns=-\r\nt=0 0\r\nm=audio 9 UDP/TLS/RTP/SAVPF 111\r\na=" + direction + "\r\n";
        return video ? sdp + "m=video 9 UDP/TLS/RTP/SAVPF 96\r\na=" + direction + "\r\n" : sdp;
    }

    private sealed class Sender(HostPeerConnection connection, IMediaStreamTrack track) : IRtcRtpSender
    {
        public bool ReplaceTrack(IMediaStreamTrack newTrack)
        {
            var index = connection._localTracks.IndexOf(track);
            if (index < 0 || newTrack.Kind != track.Kind)
            {
                return false;
            }

            connection._localTracks[index] = track = newTrack;
            return true;
        }
    }

    private sealed class Stream(bool hasVideo) : IMediaStream
    {
        private readonly IMediaStreamTrack _audio = new HostMediaTrack("audio", "the other side's voice");
        private readonly IMediaStreamTrack _video = hasVideo ? new HostMediaTrack("video", "the other side's camera") : null;

        public IMediaStreamTrack[] GetVideoTracks() => _video == null ? [] : [_video];

        public IMediaStreamTrack[] GetAudioTracks() => [_audio];
    }
}

/// <summary>
/// A track carrying no media; its native object is its description.
/// </summary>
public sealed class HostMediaTrack(string kind, string description) : IMediaStreamTrack, IWebRtcDisposableTrack
{
    public string Kind { get; } = kind;

    public bool Enabled { get; set; } = true;

    public object NativeMediaStreamTrack { get; } = description;

    public IMediaStreamTrack MediaStreamTrack => this;

    public void Dispose() => Enabled = false;
}

/// <summary>
/// The phone's front and back cameras and its microphone, opened as tracks.
/// </summary>
public sealed class HostMediaTrackCreator : IWebRtcCameraTrackCreatorService, IWebRtcMicrophoneTrackCreatorService
{
    public bool CanProvideFrontCameraTrack() => true;

    public bool CanProvideBackCameraTrack() => true;

    public Task<IWebRtcDisposableTrack> CreateWebRtcTrackAsync(CameraSide cameraSide) =>
        Task.FromResult<IWebRtcDisposableTrack>(new HostMediaTrack("video", $"the {cameraSide.ToString().ToLowerInvariant()} camera"));

    public Task<IWebRtcDisposableTrack> CreateMicrophoneTrackAsync() =>
        Task.FromResult<IWebRtcDisposableTrack>(new HostMediaTrack("audio", "the microphone"));
}
