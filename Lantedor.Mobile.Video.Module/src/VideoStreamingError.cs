/*
 * Streaming error codes, such as those IVideoTimeControl raises through PlaybackErrorReceived.
 * Every member except None carries a Text attribute that names its display string key.
 */
using Lantedor.Mobile.Core.Attributes;

namespace Lantedor.Mobile.Video;

public enum VideoStreamingError
{
    /// <summary>
    /// None is declared first, so it has the value 0 and is what an unset field of this type holds.
    /// </summary>
    None,
    [Text("STR_COULD_NOT_GET_DATA", true)]
    CouldNotGetData,
    [Text("STR_COULD_NOT_GET_DATA_FROM_UNIT", true)]
    CouldNotGetDataFromUnit,
    [Text("STR_VIRTUAL_CAMERA_NO_OUTPUT", true)]
    VirtualCameraNoOutput,
    [Text("STR_NOT_ENOUGH_BANDWITH", true)]
    NotEnoughBandwidth,
    [Text("STR_DATABASE_UPGRADE_REQUIRED", true)]
    DatabaseUpgradeRequired,
    [Text("STR_BLOCKED", true)]
    Blocked,
    [Text("STR_STREAM_UNREACHABLE", true)]
    StreamUnreachable,
    [Text("STR_CONNECTION_NOT_SUCCESSFUL", true)]
    ConnectionNotSuccessful,
    [Text("STR_UNAUTHORIZED_TOKEN", true)]
    UnauthorizedToken,
    [Text("STR_CAMERA_NOT_RUNNING", true)]
    CameraNotRunning,
    [Text("STR_ARCHIVER_NOT_RUNNING", true)]
    ArchiverNotRunning,
    [Text("STR_BEGIN_REACHED", true)]
    BeginReached,
    [Text("STR_END_REACHED", true)]
    EndReached,
    [Text("STE_INSUFFICIENT_SECURITY_INFORMATION", true)]
    InsufficientSecurityInformation,
    [Text("STE_NO_RECORDED_VIDEO", true)]
    NoVideoSequenceAvailable,
}
