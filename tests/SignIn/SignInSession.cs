using Lantedor.Mobile.Application.Pages.Login;
using Lantedor.Mobile.Application.Pages.Login.ViewModels;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Application.Services.Biometrics;
using Lantedor.Mobile.Core.Biometrics;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.SecurityCenterMobile.Common.Services;
using Lantedor.SecurityCenterMobile.Common.Services.Role;
using Lantedor.Workspace.Events;
using Lantedor.Workspace.SecurityCenterClient;
using Lantedor.Workspace.Services.SignIn;
using Microsoft.Extensions.Logging.Abstractions;
using NavigationType = Lantedor.Mobile.Core.Services.NavigationType;

namespace Lantedor.Tests.SignIn;

/// <summary>
/// The sign-in services joined as the app joins them (the client as the app builds it, the REST
/// sign-in, the sign-in flow with its password change and privilege check); the phone's parts are
/// a device without biometrics and a user who types <see cref="NewPasswords"/> on the change
/// password page.
/// </summary>
internal sealed class SignInSession
{
    /// <param name="newClient">The client the app takes with its new-client feature flag on (else the older one, its default).</param>
    /// <param name="certificates">How the sign-in's certificates are checked (else by the app's validator, over plain HTTP).</param>
    public SignInSession(bool newClient = false, Func<WorkspaceSecurityCenterClientBase, ICertificateValidationContextService> certificates = null)
    {
        Client = newClient
            ? new WorkspaceSecurityCenterClient(null, new UserTokenPrivilegesHelper(), null, NullLogger<WorkspaceSecurityCenterClient>.Instance)
            {
                StreamerType = Lantedor.Sdk.Rest.Client.Connection.RestConnection.StreamerType.SSE,
            }
            : new OldWorkspaceSecurityCenterClient(null, new UserTokenPrivilegesHelper(), NullLogger<WorkspaceSecurityCenterClient>.Instance);
        var restSignIn = new RestSignInService(Client, new LogonInfoFactory([new MobileTokenLogonInfoCreator(), new MobileBasicLogonInfoCreator()]),
            certificates?.Invoke(Client) ?? new CertificateValidationContextService(new CertificateValidatorService(Client, null, null, null, null, null, NullLogger<CertificateValidatorService>.Instance)),
            NullLogger<RestSignInService>.Instance);
        var container = new DryIocContainerExtension();
        Claims = new UserIdentityClaimsService(Client, new RoleVersionSpecificPrivilegeService(new AggregatedServiceAddedEvent(), new ServiceLocator(container), Client),
            NullLogger<UserIdentityClaimsService>.Instance);
        var changePassword = new ChangePasswordService(NullLogger<IChangePasswordService>.Instance, new ChangePasswordPageUser(this), new DeviceService(new ThreadService()));
        Flow = new SignInFlowService(NullLogger<SignInFlowService>.Instance, new NoBiometrics(), restSignIn, changePassword,
            new SignInDataUsernameResolverService(null, null, null), Claims, new UserSignInStatusUpdateEvent());
    }

    public WorkspaceSecurityCenterClientBase Client { get; }

    public UserIdentityClaimsService Claims { get; }

    public SignInFlowService Flow { get; }

    /// <summary>
    /// What the user types as the current password on the change password page.
    /// </summary>
    public string OldPassword { get; set; }

    /// <summary>
    /// What the user types as the new password, one per try, when the change password page opens.
    /// </summary>
    public Queue<string> NewPasswords { get; } = new();

    /// <summary>
    /// The hints the change password page showed for refused new passwords.
    /// </summary>
    public List<string> Hints { get; } = [];

    /// <summary>
    /// The user on the change password page: the page's own view model checks each typed password
    /// against the server's rules and sends the first one it accepts; the page's result.
    /// </summary>
    public async Task<string> UseChangePasswordPageAsync(ChangePasswordParameters parameters)
    {
        var page = new ChangePasswordPageViewModel(null, Client, Claims, null, NullLogger<ChangePasswordPageViewModel>.Instance, new CommandBuilder());
        await page.OnNavigatedTo(parameters);
        page.OldPassword = OldPassword;
        var sent = false;
        while (!sent && NewPasswords.TryDequeue(out var typed))
        {
            page.NewPassword = page.ConfirmedNewPassword = typed;
            sent = page.SendCommand.CanExecute();
            if (sent)
            {
                page.SendCommand.Execute();
            }
            else
            {
                Hints.Add(page.PasswordComplexityHint);
            }
        }

        if (!sent)
        {
            page.CancelCommand.Execute();
        }

        return await parameters.TaskCompletion.Task.WaitAsync(TimeSpan.FromSeconds(10));
    }

    private sealed record Shown<T>(T Result) : INavigationResult<T>
    {
        public bool Success => true;

        public Exception Exception => null;
    }

    private sealed class NoBiometrics : IBiometricsEnforcementService
    {
        public bool IsAvailable() => false;

        public bool GetAreBiometricsEnabled() => false;

        public Task<BiometricsAuthenticationResult> AuthenticateAsync(BiometricsAuthenticationConfig config = null) => throw new NotSupportedException();
    }

    /// <summary>
    /// Opens the change password page for the user.
    /// </summary>
    private sealed class ChangePasswordPageUser(SignInSession session) : INavigationService
    {
        public bool IsNavigating => false;

        public async Task<INavigationResult<T>> NavigateAsyncWithResult<T>(string name, TaskCompletionNavigationParameters<T> parameters, bool? useModalNavigation = null)
        {
            Assert.Equal(Lantedor.Mobile.Application.Pages.Pages.ChangePassword.Id, name);
            var value = await session.UseChangePasswordPageAsync((ChangePasswordParameters)(NavigationParameters)parameters);
            return new Shown<T>((T)(object)value);
        }

        public Task<INavigationResult> NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true,
            NavigationType type = NavigationType.Relative, bool isPushModal = false, bool shouldUseModal = false, bool fullscreen = false, bool closeAllModals = false,
            bool forwardResult = true, bool addToNavigationStack = true) => throw new NotSupportedException(name);

        public Task<INavigationResult> GoBackAsync(bool? useModalNavigation = null, bool animated = true, bool animate = true, bool isSafe = false,
            bool activateFallbackPage = false) => Task.FromResult<INavigationResult>(new Shown<bool>(true));

        public Task<INavigationResult> CloseAllModalAsync() => Task.FromResult<INavigationResult>(new Shown<bool>(true));
    }
}

