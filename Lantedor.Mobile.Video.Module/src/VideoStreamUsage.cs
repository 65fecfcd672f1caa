/*
 * Video stream usages, each tied to a localizable text key through its Text attribute, except
 * Performance, which has none.
 */
using Lantedor.Mobile.Core.Attributes;

namespace Lantedor.Mobile.Video;

public enum VideoStreamUsage
{
    [Text("STR_LIVE", true)]
    Live,
    [Text("STR_RECORDING", true)]
    Recording,
    [Text("STR_REMOTE", true)]
    Remote,
    [Text("STR_LOW_RESOLUTION", true)]
    LowResolution,
    [Text("STR_HIGH_RESOLUTION", true)]
    HighResolution,
    [Text("STR_QUALITY", true)]
    Quality,
    Performance
}
