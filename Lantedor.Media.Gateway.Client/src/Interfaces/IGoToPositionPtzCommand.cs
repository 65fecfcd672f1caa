/*
 * Describes a PTZ command that moves to given pan, tilt and zoom values, flagged as absolute or
 * not.
 */
namespace Lantedor.Media.Gateway.Client.Interfaces
{
    public interface IGoToPositionPtzCommand : IPtzCommand
    {
        bool IsAbsolute { get; }
        double Pan { get; }
        double Tilt { get; }
        double Zoom { get; }
    }
}
