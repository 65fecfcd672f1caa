/*
 * Derives a CallMode from either a raw SDP string or already parsed SDP media announcements.
 */
using Lantedor.Mobile.Core.SDP;
using Lantedor.Mobile.Core.WebRtc;

using System.Collections.Generic;

namespace Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
public interface ISDPCallModeResolutionService
{
    CallMode ResolveCallModeFromSDP(string sdp);

    CallMode ResolveCallModeFromMediaAnnoucements(IEnumerable<SDPMediaAnnouncement> mediaAnnouncements);
}
