/*
 * Supplies the ICE servers as an RtcIceServer array for WebRTC.
 */
using Lantedor.Mobile.Core.WebRtc;

using System.Threading.Tasks;

namespace Lantedor.Mobile.Sipelia.Services.API.Interfaces;

public interface IRtcServersService
{
    Task<RtcIceServer[]> GetRtcServersAsync();
}
