/*
 * Broadcast event that asks for a video client to be shut down, with a flag for immediate
 * shutdown.
 */
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Mobile.Video.BroadcastEvents;
public class VideoClientKillRequestPayload
{
    public IVideoClient VideoClient { get; set; } = default!;
    public bool KillImmediately { get; set; }
}

public class VideoClientKillRequestEvent : Core.Events.BroadcastEvent<VideoClientKillRequestPayload>
{
}
