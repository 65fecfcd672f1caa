namespace Lantedor.Media.Gateway.Client.Interfaces
{
    /// <summary>
    /// Sends the camera back to its home position; it carries no value besides its type.
    /// </summary>
    public interface IGoHomePtzCommand : IPtzCommand
    {
    }
}
