/*
 * Builds WebRTC calls for a given call mode; incoming calls also take the bridge id they belong
 * to.
 */
using Lantedor.Mobile.Core.WebRtc;

using System.Threading.Tasks;

namespace Lantedor.Mobile.Sipelia.Services.Calls.Interfaces
{
    public interface IWebRtcCallFactory
    {
        Task<IWebRtcCall> CreateOutgoingCallAsync(WebRtcCallOptions webRtcCallOptions, CallMode callMode);
        Task<IWebRtcCall> CreateIncomingCallAsync(string bridgeId, WebRtcCallOptions webRtcCallOptions, CallMode callMode);
    }
}
