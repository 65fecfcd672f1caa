/*
 * Broadcast event that asks for a video client to be built for a context, carrying the allowed
 * video formats and the build parameters.
 */
using Lantedor.Mobile.UI.Video;
using Lantedor.Mobile.Video.Data;

namespace Lantedor.Mobile.Video.BroadcastEvents;
public class VideoClientBuildRequestPayload
{
    /// <summary>
    /// The default! initializers only silence nullable warnings, so SupportedFormats and
    /// BuildParameters start out null until the sender sets them.
    /// </summary>
    public IList<VideoCompression> SupportedFormats { get; set; } = default!;
    public Guid ContextId { get; set; }
    public PlayerId BuildParameters { get; set; } = default!;
}

public class VideoClientBuildRequestEvent : Core.Events.BroadcastEvent<VideoClientBuildRequestPayload>
{
}
