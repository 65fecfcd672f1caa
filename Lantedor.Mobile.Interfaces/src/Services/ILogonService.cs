namespace Lantedor.Mobile.Interfaces.Services;

public interface ILogonService
{
    /// <summary>
    /// Raised on every LogonServiceState transition.
    /// </summary>
    event EventHandler<LogonServiceStateChangedEventArgs> StateChanged;

    /// <summary>
    /// These two flags give the reason for the last disconnect, so callers can tell inactivity from
    /// an unexpected drop.
    /// </summary>
    bool HasDisconnectedFromInactivity { get; }
    bool HasDisconnectedUnintentionnaly { get; }

    /// <summary>
    /// Logon service application state
    /// </summary>
    LogonServiceState State { get; }

    /// <summary>
    /// Logoff current application user
    /// </summary>
    Task LogoffManuallyAsync(StartupParameters? navigationParameters = null);

    /// <summary>
    /// Signs off so that the next logon can target a different server.
    /// </summary>
    Task LogOffToSwitchServersAsync();

    /// <summary>
    /// Logon method. Will manage internal logon states to prevent multiple logon.
    /// </summary>
    Task LogonAsync(bool useLastLoadBalancedServer = false);
}
