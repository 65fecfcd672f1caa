/*
 * Broadcast event that answers a build request for a context id with the built video client and an
 * optional exception.
 */
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Mobile.Video.BroadcastEvents;
public class VideoClientBuiltResponsePayload
{
    public Guid ContextId { get; set; }
    public IVideoClient VideoClient { get; set; } = default!;
    public Exception? BuildException { get; set; }
}

public class VideoClientBuiltResponseEvent : Core.Events.BroadcastEvent<VideoClientBuiltResponsePayload>
{
}
