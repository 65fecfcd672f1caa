/*
 * Still-image capture resolutions a camera can choose from, SD through UHD.
 */
namespace Lantedor.Mobile.UI.Components.Camera;

public enum StillCaptureResolution
{
    SD,
    HD,
    FHD,
    UHD
}
