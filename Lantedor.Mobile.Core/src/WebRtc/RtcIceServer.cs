namespace Lantedor.Mobile.Core.WebRtc
{
    /// <summary>
    /// A STUN or TURN server; TURN servers also carry credentials.
    /// </summary>
    public sealed class RtcIceServer
    {
        public RtcIceServer(string url)
        {
            Url = url;
        }

        public string Url { get; }

        public string Username { get; init; }

        public string Credential { get; init; }

        public override string ToString() => Url;
    }
}
