/*
 * Selects which camera sensor is used, back or front.
 */
namespace Lantedor.Mobile.UI.Components.Camera;

public enum CameraSensorPosition
{
    Back,
    Front
}
