/*
 * Decides whether a call is audio or video from an SDP description. The SDP string is parsed by
 * the SDP service into media announcements, and the first video announcement decides the result.
 * Audio is the fallback when there is no video line, when the video port is zero, when its stream
 * is inactive, or when the input is null, which is also logged as an error.
 */
using Lantedor.Mobile.Core.SDP;
using Lantedor.Mobile.Core.Services.SDP;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Services.Calls;

internal sealed class SDPCallModeResolutionService : ISDPCallModeResolutionService
{
    private readonly ILogger                _logger;
    private readonly ISDPService            _sdpService;

    public SDPCallModeResolutionService(ILogger<SDPCallModeResolutionService> logger, ISDPService sdpService)
    {
        _logger        = logger;
        _sdpService    = sdpService;
    }

    public CallMode ResolveCallModeFromSDP(string sdp) => ResolveCallModeFromMediaAnnoucements(_sdpService.ParseMediaReception(sdp));

    public CallMode ResolveCallModeFromMediaAnnoucements(IEnumerable<SDPMediaAnnouncement> mediaAnnouncements)
    {
        if (mediaAnnouncements is not null)
        {
            // Only the first video announcement counts; any later video lines are ignored.
            var videoAnnouncement = mediaAnnouncements.FirstOrDefault(media => media.Media is SDPMediaTypesEnum.Video);
            if (videoAnnouncement is not null)
            {
                // A zero port marks the video stream as disabled, so it is treated like an
                // inactive one.
                if (videoAnnouncement.Port == 0 || videoAnnouncement.MediaStreamStatus is MediaStreamStatusEnum.Inactive)
                {
                    return CallMode.Audio;
                }

                // Video in any single direction still makes a video call; any other status falls
                // through to the audio default below.
                if (videoAnnouncement.MediaStreamStatus is MediaStreamStatusEnum.SendReceive or MediaStreamStatusEnum.SendOnly or MediaStreamStatusEnum.ReceiveOnly)
                {
                    return CallMode.Video;
                }
            }
        }
        else
        {
            _logger.LogError("The media annoucements passed were null.");
        }

        return CallMode.Audio;
    }
}
