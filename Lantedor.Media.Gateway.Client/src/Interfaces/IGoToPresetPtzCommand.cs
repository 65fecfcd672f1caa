/*
 * Describes a PTZ command that moves the camera to a numbered preset.
 */
namespace Lantedor.Media.Gateway.Client.Interfaces
{
    public interface IGoToPresetPtzCommand : IPtzCommand
    {
        int Preset { get; }
    }
}
