// Stands in for the phone and MAUI's Android platform: the runtime permissions the user grants.
using Lantedor.Mobile.Core.Permissions;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// The host grants every permission, as a user tapping "Allow" would.
/// </summary>
public sealed class HostPermissionsService : IPermissionsService
{
    private readonly TextWriter _output;

    public HostPermissionsService(TextWriter output)
    {
        _output = output;
    }

    public IPermission GetPermission(Permission permission) => new GrantedPermission(permission);

    public IPermission Permission(Permission permission) => new GrantedPermission(permission);

    public Task AskToGoToPermissionSettingsAsync(Permission permission, string message)
    {
        _output.WriteLine($"[phone] (the settings of the {permission} permission would open: {message})");
        return Task.CompletedTask;
    }

    private sealed class GrantedPermission : IPermission
    {
        public GrantedPermission(Permission permission)
        {
            Permission = permission;
        }

        public Permission Permission { get; }

        public IPermission WithRationale(string rationale, RationaleTiming timing) => this;

        public Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

        public Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);
    }
}
