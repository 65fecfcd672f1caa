// Stands in for the phone and MAUI's Android platform: the network state.
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// The host is on a wired network with internet, which does not change while it runs.
/// </summary>
public sealed class HostConnectivityService : IConnectivityService
{
    public event EventHandler<ConnectivityModifiedEventArgs> ConnectivityModified
    {
        add { }
        remove { }
    }

    public bool HasInternet => true;

    public bool IsWifi => false;

    public bool IsCellular => false;

    public void Dispose()
    {
    }
}
