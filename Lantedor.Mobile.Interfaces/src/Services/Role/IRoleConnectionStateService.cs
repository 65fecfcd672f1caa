/*
 * Contract that exposes only the Connected and Disconnected events.
 */
namespace Lantedor.Mobile.Interfaces.Services.Role;
public interface IRoleConnectionStateService
{
    public event EventHandler<ConnectedEventArgs> Connected;

    public event EventHandler<DisconnectedEventArgs> Disconnected;
}
