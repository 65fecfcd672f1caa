using System.Reflection;
using Lantedor.Mobile.Application.ExternalActions;
using Lantedor.Mobile.Application.Pages.Flyout.ViewModels;
using Lantedor.Mobile.Application.Pages.Login;
using Lantedor.Mobile.Application.Pages.Login.ViewModels;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Medias;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Tests.Server;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Lantedor.Workspace.Services.SignIn.Data;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.SignIn;

/// <summary>
/// Session jobs of a signed-in user: the profile picture, and the connecting popup shown when the
/// server drops. They run apart from the app-run tests; the popup test's navigation runs without
/// the application an app-run test leaves, which would take it onto that app's stopped dispatcher.
/// </summary>
[Collection(Lantedor.Tests.Start.AppStartCollection.Name)]
public sealed class SessionJobsTests(StandInServer server) : IClassFixture<StandInServer>
{
    /// <summary>
    /// A phone part answering every call with <see cref="Answer"/> (or the type's default), tasks
    /// included; <see cref="Calls"/> lists the members called.
    /// </summary>
    public class Phone : DispatchProxy
    {
        /// <summary>
        /// Handed back by any call whose return type, or awaited type for Task&lt;T&gt;, it is an
        /// instance of; when null, every call returns the type's default.
        /// </summary>
        public object Answer;
        /// <summary>
        /// Holds method names only, in call order, with no arguments, so overloads are not told
        /// apart and tests check it with Contains or DoesNotContain.
        /// </summary>
        public List<string> Calls = [];

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            Calls.Add(targetMethod.Name);
            var type = targetMethod.ReturnType;
            // A plain Task has no result to pick, so it completes at once; the call was still
            // recorded above.
            if (type == typeof(Task))
            {
                return Task.CompletedTask;
            }

            // Unwraps Task<T> to T so the answer is matched against the awaited type. For example,
            // a member returning Task<bool> gives result bool, while a bool member leaves result
            // equal to type.
            var result = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>) ? type.GetGenericArguments()[0] : type;
            // Answer is used only when it fits the result type; otherwise value types get a new
            // default instance (false, 0, Guid.Empty) and reference types and void get null. With
            // Answer "text", a bool member returns false and a string member returns "text".
            var value = Answer != null && result.IsInstanceOfType(Answer) ? Answer : result.IsValueType && result != typeof(void) ? Activator.CreateInstance(result) : null;
            // When nothing was unwrapped the value is returned as is; otherwise Task.FromResult is
            // closed over the result type by reflection, because that type is known only at run
            // time.
            return result == type ? value : typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(result).Invoke(null, [value]);
        }
    }

    /// <summary>
    /// The object DispatchProxy.Create returns is typed as T but is also a Phone, hence the cast
    /// through object to reach Answer and Calls.
    /// </summary>
    private static (T Part, Phone Phone) Part<T>(object answer = null)
    {
        var part = DispatchProxy.Create<T, Phone>();
        var phone = (Phone)(object)part;
        phone.Answer = answer;
        return (part, phone);
    }

    [Fact]
    public async Task The_user_picks_a_profile_picture_and_replaces_it_after_confirming()
    {
        // Signed in first, because the action is given session.Claims and session.Client and the
        // test reads the user back by Claims.UserId.
        var session = new SignInSession();
        Assert.True((await session.Flow.SignInAsync(new SignInData.BasicSignInData(server.Address, "admin", "pass"), null)).Succeeded);
        // Two picks are queued: the first run dequeues {1, 2, 3} and the second {4, 5}; a third
        // run would find the queue empty and throw.
        var gallery = new Queue<byte[]>([[1, 2, 3], [4, 5]]);
        var pictures = new GalleryPictures(gallery);
        // Answer true makes any dialog call returning bool, or Task<bool>, answer true.
        var (dialogs, dialogPhone) = Part<IPageDialogService>(true);
        // The resources part answers "text", so any string-returning member gives non-null text;
        // the other parts return defaults.
        var action = new ChangePictureExternalAction(Part<IDemoSystemService>().Part, Part<IToastMessageService>().Part, session.Claims,
            Part<IResourcesProviderService>("text").Part, pictures, dialogs, session.Client, session.Client,
            NullLogger<ChangePictureExternalAction>.Instance, new CommandBuilder());
        // Counts ActionCompleted calls; one per successful run is expected, so two in all.
        var completed = 0;
        var context = new ProfileActionsContext { ActionCompleted = () => completed++ };

        await action.Command.ExecuteAsync(context);
        // Reads back only ThumbnailId from the server, not from the action's state.
        var user = await session.Client.GetEntityAsync<IUserEntity>(session.Claims.UserId!.Value, nameof(IUserEntity.ThumbnailId));
        var first = user.ThumbnailId;
        Assert.NotEqual(Guid.Empty, first);
        // The user had no picture yet, so the first run must replace nothing and ask nothing.
        Assert.DoesNotContain(nameof(IPageDialogService.DisplayAlertAsync), dialogPhone.Calls);

        // The second run finds a picture already set; the dialog call is answered true, so the
        // picture is replaced and the thumbnail id changes.
        await action.Command.ExecuteAsync(context);
        user = await session.Client.GetEntityAsync<IUserEntity>(session.Claims.UserId!.Value, nameof(IUserEntity.ThumbnailId));
        Assert.NotEqual(first, user.ThumbnailId);
        Assert.Contains(nameof(IPageDialogService.DisplayAlertAsync), dialogPhone.Calls);
        Assert.Equal(2, completed);
        await session.Client.SignOutAsync(Lantedor.Mobile.Interfaces.Enums.SignOutMethod.SilentlyDisconnect);
    }

    /// <summary>
    /// Each call dequeues the next bytes as a successful .jpg, whatever capture method, quality or
    /// size is asked.
    /// </summary>
    private sealed class GalleryPictures(Queue<byte[]> gallery) : IPictureService
    {
        public bool CanTakePhoto => false;

        public Task<DeviceMediaResult> GetPictureAsync(CaptureMethod method, int compressionQuality = 30, PhotoSize photoSize = PhotoSize.Medium) =>
            Task.FromResult(DeviceMediaResult.CreateSuccess(new DeviceMedia(gallery.Dequeue(), ".jpg")));
    }

    /// <summary>
    /// Logon service fake the popup test drives by hand: LogonAsync counts a try and moves to
    /// LoggingOn, and Change raises StateChanged as the real service would report the server's
    /// answer.
    /// </summary>
    private sealed class Logon : Lantedor.Mobile.Interfaces.Services.ILogonService
    {
        public int Tries;

        public event EventHandler<LogonServiceStateChangedEventArgs> StateChanged;

        public bool HasDisconnectedFromInactivity => false;

        /// <summary>
        /// Reports the drop as unintentional and not from inactivity.
        /// </summary>
        public bool HasDisconnectedUnintentionnaly => true;

        public LogonServiceState State { get; set; } = LogonServiceState.LoggedOff;

        public void Change(LogonServiceState state)
        {
            State = state;
            // State is set before the event is raised, so a handler reading State sees the new
            // value.
            StateChanged?.Invoke(this, new LogonServiceStateChangedEventArgs(state, string.Empty));
        }

        public Task LogoffManuallyAsync(Lantedor.Mobile.Interfaces.StartupParameters navigationParameters = null) => Task.CompletedTask;

        public Task LogOffToSwitchServersAsync() => Task.CompletedTask;

        public Task LogonAsync(bool useLastLoadBalancedServer = false)
        {
            Tries++;
            Change(LogonServiceState.LoggingOn);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The popup shown when the server dropped: "Reconnect" signs in again and the popup closes
    /// once signed in; "Cancel" while trying closes it with no connection (the app then returns to
    /// the sign-in page).
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task The_connecting_popup_signs_in_again_or_is_cancelled(bool serverBack)
    {
        var logon = new Logon();
        var popup = new ConnectingPopupPageViewModel(Part<INavigationService>().Part, logon, new CommandBuilder(),
            NullLogger<ConnectingPopupPageViewModel>.Instance, new ThreadService());
        // The 30 second auto-cancel is far longer than the 5 second wait below, so the result
        // comes from the reconnect or the cancel, never from the timeout.
        var parameters = new ConnectingPopupParameters { AutoCancelTimeoutInMs = 30000 };
        await popup.InitializeAsync(parameters);
        await popup.OnNavigatedTo(parameters);
        Assert.True(popup.IsDialogVisible);
        Assert.False(popup.IsBusy);

        // Logon.LogonAsync completes synchronously, which lets the try count and busy flag be
        // checked right after Execute.
        popup.SignInCommand.Execute();
        Assert.Equal(1, logon.Tries);
        Assert.True(popup.IsBusy);

        if (serverBack)
        {
            // LoggedOn, raised through StateChanged, should close the popup with true.
            logon.Change(LogonServiceState.LoggedOn);
        }
        else
        {
            // Cancelling during the try should close it with false.
            popup.CancelCommand.Execute();
        }

        // The popup's result must equal serverBack: true when signed in again, false when
        // cancelled.
        Assert.Equal(serverBack, await parameters.TaskCompletion.Task.WaitAsync(TimeSpan.FromSeconds(5)));
    }

    /// <summary>
    /// Signing out with the stored token to clear: the logging-off popup completes its caller even
    /// when the token cannot be cleared.
    /// </summary>
    [Fact]
    public async Task The_logging_off_popup_completes_even_when_the_stored_token_cannot_be_cleared()
    {
        // Returned by the history part for any member whose return type a SignInInfo fits, as the
        // last system signed in with.
        var lastSignIn = new Lantedor.Mobile.Application.Data.SignInInfo(server.Address) { Username = "admin" };
        // The phone's secure storage is locked.
        var (tokens, tokenCalls) = Recorder.Create<ISignInInfoTokenService>();
        // RemoveTokenInfoAsync fails with IOException; the popup must still complete.
        tokenCalls.Answers[nameof(ISignInInfoTokenService.RemoveTokenInfoAsync)] = _ => Task.FromException(new IOException("The secure storage is locked"));
        var popup = new LoggingOffPopupPageViewModel(Part<INavigationService>().Part, Part<IWorkspaceSecurityCenterClient>().Part,
            Part<Lantedor.Mobile.Application.PersistentSettings.IApplicationPersistentSettings>().Part, Part<ISignInHistoryService>(lastSignIn).Part,
            tokens, Part<Lantedor.Mobile.Core.Services.Environments.IEnvironmentService>().Part,
            new CommandBuilder(), Part<INotificationService>().Part, Part<Lantedor.Workspace.Services.Horizon.IHorizonWebBrowserCookieStorageService>().Part,
            NullLogger<LoggingOffPopupPageViewModel>.Instance);
        var parameters = new LoggingOffPopupParameters { ClearToken = true };

        await popup.OnNavigatedTo(parameters);

        // The caller must get true even though clearing the token failed.
        Assert.True(await parameters.TaskCompletion.Task.WaitAsync(TimeSpan.FromSeconds(5)));
    }

    /// <summary>
    /// Adding a handler calls it at once with all the given actions, so the header receives them as
    /// it subscribes; removing a handler and Dispose do nothing.
    /// </summary>
    private sealed class ProfileActions(params IExternalModuleAction<ProfileActionsContext>[] actions) : IExternalModuleActionService<ProfileActionsContext>
    {
        public event EventHandler<IEnumerable<IExternalModuleAction<ProfileActionsContext>>> ExternalModuleActionsInitOrAdded
        {
            add => value(this, actions);
            remove { }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Counts its runs so the test can tell which action the header ran; visible false lets one
    /// action be hidden.
    /// </summary>
    private sealed class ProfileAction : Lantedor.Workspace.ExternalActions.ExternalActionContexts.ExternalModuleActionBase<ProfileActionsContext>
    {
        public int Runs;

        public ProfileAction(string text, bool visible = true) : base(new CommandBuilder())
        {
            DisplayText = text;
            IsVisible = visible;
            // Enabled in every case, so only IsVisible tells the actions apart.
            IsEnable = true;
        }

        protected override Task ExecuteAsync(ProfileActionsContext context)
        {
            Runs++;
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The side menu's header is made before anyone signs in; it names the user once signed in.
    /// Tapped, it offers the profile actions that are visible and runs the one picked.
    /// </summary>
    [Fact]
    public async Task The_side_menu_header_names_the_user_once_signed_in_and_offers_the_profile_actions()
    {
        // Not signed in yet: the header is built against a session with no user.
        var session = new SignInSession();
        var (switchServer, signOut, hidden) = (new ProfileAction("Switch server"), new ProfileAction("Sign out"), new ProfileAction("Hidden", false));
        // Answer "Sign out" makes the action sheet return that text, as if the user picked it.
        var (dialogs, dialogPhone) = Part<IPageDialogService>("Sign out");
        var header = new FlyoutHeaderViewModel(session.Claims, session.Client, new ProfileActions(switchServer, signOut, hidden), dialogs,
            Part<IFlyoutPresenter>().Part, new CommandBuilder());
        var shown = new List<string>();
        // Records the user name each time UserName changes; changes of other properties add null.
        header.PropertyChanged += (_, e) => shown.Add(e.PropertyName == nameof(header.UserName) ? header.UserName : null);

        Assert.True((await session.Flow.SignInAsync(new SignInData.BasicSignInData(server.Address, "admin", "pass"), null)).Succeeded);

        // Signing in after the header exists must still push the name to it.
        Assert.Contains("admin", shown);
        Assert.Equal(server.Address, header.Directory);
        // Execute is not awaited; the assertions below rely on the picked action having run by the
        // time it returns.
        header.ShowProfileActionsCommand.Execute(null);
        Assert.Equal(1, signOut.Runs);
        // Neither the unpicked action nor the hidden one may run.
        Assert.Equal(0, switchServer.Runs + hidden.Runs);
        Assert.Contains(nameof(IPageDialogService.DisplayActionSheetAsync), dialogPhone.Calls);
        await session.Client.SignOutAsync(Lantedor.Mobile.Interfaces.Enums.SignOutMethod.SilentlyDisconnect);
    }

    public sealed class SessionPage : ContentPage;

    public sealed class PopupPage : ContentPage;

    /// <summary>
    /// When the session ends with the connecting popup open, the app returns to the startup page
    /// (forward): the popup closes without a connection and no session page is left to go back to.
    /// </summary>
    [Fact]
    public async Task Returning_to_the_startup_page_closes_the_connecting_popup_and_the_session_pages()
    {
        // A real container and navigation service with three empty pages, so the real push, modal
        // and forward logic is exercised.
        var container = new DryIocContainerExtension();
        container.RegisterForNavigation<SessionPage>("session");
        container.RegisterForNavigation<PopupPage>("popup");
        container.RegisterForNavigation<StartupPage>("startup");
        var navigation = new Lantedor.Mobile.Core.Services.Navigation.NavigationService(container, container.NavigationRegistry);
        // The root already holds a session page, as a signed-in app would.
        var root = new NavigationPage(new SessionPage());
        navigation.InitWithRootNavigation(root);
        var application = Microsoft.Maui.Controls.Application.Current;
        // Cleared so navigation does not use a running application's dispatcher; restored in the
        // finally block.
        Microsoft.Maui.Controls.Application.Current = null;
        // The app navigates on its UI thread; a loop on the test's thread stands for it, so the popup
        // closes between the navigation's steps, as in the app, instead of beside them.
        var context = SynchronizationContext.Current;
        var ui = new Lantedor.Host.ConsoleDispatcher();
        SynchronizationContext.SetSynchronizationContext(new Lantedor.Host.ConsoleSynchronizationContext(ui));
        try
        {
            // Steps starts with the console context set, so its continuations are posted to ui
            // rather than run on the thread pool.
            var steps = Steps();
            while (!steps.IsCompleted)
            {
                // Pumps ui in 20 ms slices until Steps completes; without the pump the posted
                // continuations would never run and the test would hang.
                ui.RunOne(TimeSpan.FromMilliseconds(20));
            }

            // Awaited to rethrow any assertion failure raised inside Steps.
            await steps;
        }
        finally
        {
            // Restores the previous context and application even on failure, so later tests on
            // this thread are unaffected.
            SynchronizationContext.SetSynchronizationContext(context);
            Microsoft.Maui.Controls.Application.Current = application;
        }

        async Task Steps()
        {
            await navigation.NavigateAsync("session");
            // Not awaited: this task completes only when the popup closes.
            var popup = navigation.NavigateAsyncWithResult<bool>("popup", new ConnectingPopupParameters(), true);
            Assert.Single(root.Navigation.ModalStack);

            // Forward navigation to the startup page, as when the session ends.
            await navigation.NavigateAsync("startup", null, false, true, Lantedor.Mobile.Core.Services.NavigationType.Forward);

            // The popup closed without a connection, so its result is false.
            Assert.False((await popup.WaitAsync(TimeSpan.FromSeconds(5))).Result);
            Assert.Empty(root.Navigation.ModalStack);
            // Both the modal stack and the session page are gone; only the startup page remains.
            Assert.IsType<StartupPage>(Assert.Single(root.Navigation.NavigationStack));
        }
    }

    public sealed class StartupPage : ContentPage;
}
