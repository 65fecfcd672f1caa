/*
 * Describes a PTZ command that runs a numbered pattern on the camera.
 */
namespace Lantedor.Media.Gateway.Client.Interfaces
{
    public interface IRunPatternPtzCommand : IPtzCommand
    {
        int Pattern { get; }
    }
}
