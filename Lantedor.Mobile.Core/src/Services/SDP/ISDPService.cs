using Lantedor.Mobile.Core.SDP;

namespace Lantedor.Mobile.Core.Services.SDP
{
    /// <summary>
    /// Reads session descriptions (SDP).
    /// </summary>
    public interface ISDPService
    {
        /// <summary>
        /// Gets the media sections of <paramref name="sdp"/>, in order; none for an empty text.
        /// </summary>
        IEnumerable<SDPMediaAnnouncement> ParseMediaReception(string sdp);
    }
}
