/*
 * Pan, tilt, zoom, focus and iris commands, where each motion group has its own stop command.
 */
namespace Lantedor.Mobile.Video;

public enum PTZCommand
{
    StopPanTilt,
    TiltUp,
    TiltDown,
    PanLeft,
    PanRight,
    ZoomIn,
    ZoomOut,
    StopZoom,
    FocusNear,
    FocusFar,
    StopFocus,
    CloseIris,
    OpenIris,
    StopIris,
}
