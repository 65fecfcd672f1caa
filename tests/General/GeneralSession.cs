using Lantedor.Mobile.Client;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.SecurityCenterMobile.Common.Services;
using Lantedor.SecurityCenterMobile.Common.Services.Role;
using Lantedor.Tests.Server;
using Lantedor.Workspace.Events;
using Lantedor.Workspace.SecurityCenterClient;
using Lantedor.Workspace.Services.SignIn;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.General;

/// <summary>
/// The stand-in server with the app's client signed in to it as the administrator, and the
/// phone's parts the general module's pages talk to: a user who confirms every dialog and the
/// toasts shown.
/// </summary>
public sealed class GeneralSession : IAsyncLifetime, IPageDialogService, IToastMessageService
{
    public StandInServer Server { get; } = new();

    public WorkspaceSecurityCenterClient Client { get; private set; }

    public IUserIdentityClaimsService Claims { get; private set; }

    public ThreadService Threads { get; } = new();

    public CommandBuilder Commands { get; } = new();

    public List<string> Toasts { get; } = [];

    public async Task InitializeAsync()
    {
        // Models made outside the container take their loggers from it, as the app registers them.
        InstanceResolver.ContainerRegistry.Register(typeof(Microsoft.Extensions.Logging.ILogger<>), typeof(NullLogger<>));
        await Server.InitializeAsync();
        // The app loads its modules before signing in, and the token asks for the privileges their screens name.
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Lantedor.Mobile.General.Module).TypeHandle);
        Client = new WorkspaceSecurityCenterClient(null, new UserTokenPrivilegesHelper(), null, NullLogger<WorkspaceSecurityCenterClient>.Instance);
        Claims = new UserIdentityClaimsService(Client, new RoleVersionSpecificPrivilegeService(new AggregatedServiceAddedEvent(), new ServiceLocator(new DryIocContainerExtension()), Client),
            NullLogger<UserIdentityClaimsService>.Instance);
        var response = await Client.LogonAsync(new MobileBasicLogonInfo(Server.Address, "admin", "pass"), CancellationToken.None);
        Assert.True(Client.IsLoggedOn, $"sign-in answered {response.StatusCode}");
    }

    public async Task DisposeAsync() => await Server.DisposeAsync();

    public void DisplayShortToast(string message) => Toasts.Add(message);

    public void DisplayLongToast(string message) => Toasts.Add(message);

    public Task DisplayAlertAsync(string title, string message, string button) => Task.CompletedTask;

    public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton) => Task.FromResult(true);

    public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons) => Task.FromResult(otherButtons.FirstOrDefault());

    public Task DisplayActionSheetAsync(string title, string cancelButton, ExtendedCommand destroyCommand, IEnumerable<ExtendedCommand> otherCommands) => Task.CompletedTask;

    public Task<string> ShowInputDialog(string title, string text, string acceptLabel, string cancelLabel, int maxLength = -1) => Task.FromResult(text);
}
