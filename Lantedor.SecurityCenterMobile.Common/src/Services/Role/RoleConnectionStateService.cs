/*
 * Exposes the client's Connected and Disconnected events without keeping handlers of its own.
 * Adding or removing a handler goes straight to the workspace Security Center client, so
 * subscribers are held and raised by that client.
 */
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;

namespace Lantedor.SecurityCenterMobile.Common.Services.Role;

/// <summary>
/// Default implementation of <see cref="IRoleConnectionStateService"/>
/// </summary>
internal sealed class RoleConnectionStateService : IRoleConnectionStateService
{
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;

    /// <inheritdoc/>
    public event EventHandler<ConnectedEventArgs>? Connected
    {
        // Removal works only with the same delegate instance that was added, because both
        // accessors operate on the client's event.
        add => _workspaceSecurityCenterClient.Connected += value;
        remove => _workspaceSecurityCenterClient.Connected -= value;
    }

    /// <inheritdoc/>
    public event EventHandler<DisconnectedEventArgs>? Disconnected
    {
        add => _workspaceSecurityCenterClient.Disconnected += value;
        remove => _workspaceSecurityCenterClient.Disconnected -= value;
    }


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="workspaceSecurityCenterClient">The workspace security center client</param>
    public RoleConnectionStateService(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient)
    {
        _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
    }
}
