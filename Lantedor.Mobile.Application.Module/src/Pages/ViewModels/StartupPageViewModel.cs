/*
 * Runs the app's startup sequence when the page is reached forward with StartupParameters. The
 * steps run in order: an Android notification-permission request at most once, demo configuration
 * off, location-sharing setup, and an optional unsupported-OS popup. Then exactly one route is
 * taken: the incoming-call page, auto sign-in, or the sign-in landing page. Auto sign-in builds a
 * feedback loop, publishes the last sign-in info into it, and reacts to its states by updating the
 * cancel flag, the signing-in flag and the connecting label, or by opening the landing page on
 * failure. Each arrival starts a ten-second timer that reveals a diagnostics button. Leaving the
 * page stops the timer, and Destroy disposes both the timer and the loop.
 */
using System.Diagnostics.CodeAnalysis;
using System.Timers;
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Pages.Calls;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.FeedbackLoop;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Permissions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.Navigation;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Pages.ViewModels;

[ExcludeFromCodeCoverage]
internal sealed partial class StartupPageViewModel
    : PageViewModelBase
{
    private readonly ILogger _logger;
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;
    private readonly IUnsupportedOSVersionService _unsupportedOSVersionService;
    private readonly ISignInHistoryService _signInHistoryService;
    private readonly IDemoSystemService _demoSystemService;
    private readonly IApplicationBootstrapService _applicationBootstrapService;
    private readonly ISignInInfoTokenService _signInInfoTokenService;
    private readonly IShareLocationService _shareLocationService;
    private readonly IDeviceInfoService _deviceInfoService;
    private readonly IPermissionsService _permissionsService;
    private readonly ISignInLandingPageFeedbackLoopBuilder _signInLandingPageFeedbackLoopBuilder;

    /// <summary>
    /// Null until an auto sign-in starts. It is replaced on each attempt and disposed in Destroy.
    /// </summary>
    private IFeedbackLoop _autoSignInFeedbackLoop;

    public IActionCommand ShowDiagnosticsCommand { get; }
    public IActionCommand CancelCommand { get; }

    private bool _showDiagnosticsButton;
    public bool ShowDiagnosticsButton
    {
        get => _showDiagnosticsButton;
        set => SetProperty(ref _showDiagnosticsButton, value);
    }

    private bool _canCancelSignIn;
    public bool CanCancelSignIn
    {
        get => _canCancelSignIn;
        set => SetProperty(ref _canCancelSignIn, value);
    }

    private bool _isSigningIn;
    public bool IsSigningIn
    {
        get => _isSigningIn;
        set => SetProperty(ref _isSigningIn, value);
    }

    private string _connectingToDirectoryString;
    public string ConnectingToDirectoryString
    {
        get => _connectingToDirectoryString;
        set => SetProperty(ref _connectingToDirectoryString, value);
    }

    /// <summary>
    /// 10000 ms, so the diagnostics button appears ten seconds after the page is reached.
    /// </summary>
    private System.Timers.Timer _timer = new System.Timers.Timer(10000);

    public StartupPageViewModel(INavigationService navigationService,
        ILogger<StartupPageViewModel> logger,
        IApplicationPersistentSettings applicationPersistentSettings,
        IUnsupportedOSVersionService unsupportedOSVersionService,
        ISignInHistoryService signInHistoryService,
        IDemoSystemService demoSystemService,
        IApplicationBootstrapService applicationBootstrapService,
        IPermissionsService permissionsService,
        ISignInInfoTokenService signInInfoTokenService,
        IShareLocationService shareLocationService,
        IDeviceInfoService deviceInfoService,
        ISignInLandingPageFeedbackLoopBuilder signInLandingPageFeedbackLoopBuilder,
        ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _logger = logger;
        _applicationPersistentSettings = applicationPersistentSettings;
        _unsupportedOSVersionService = unsupportedOSVersionService;
        _signInHistoryService = signInHistoryService;
        _demoSystemService = demoSystemService;
        _applicationBootstrapService = applicationBootstrapService;
        _signInInfoTokenService = signInInfoTokenService;
        _shareLocationService = shareLocationService;
        _deviceInfoService = deviceInfoService;
        _permissionsService = permissionsService;
        _signInLandingPageFeedbackLoopBuilder = signInLandingPageFeedbackLoopBuilder;

        ShowDiagnosticsCommand = commandBuilder.Build(ShowDiagnosticsCommandExecute);
        CancelCommand = commandBuilder.Build(CancelCommandExecute);
        // The timer is not started here; each OnNavigatedTo starts it.
        _timer.Elapsed += OnTimerElapsed;
    }

    public override async Task OnNavigatedFrom()
    {
        await base.OnNavigatedFrom();

        // Stopping leaves the timer reusable. The next Start counts a full ten seconds again.
        IsBusy = false;
        _timer?.Stop();
    }

    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        try
        {
            // Display state is reset on every arrival, including a back navigation, before the
            // base handling runs.
            ConnectingToDirectoryString = null;
            ShowDiagnosticsButton = false;
            IsSigningIn = false;

            await base.OnNavigatedTo(parameters);

            // Only OnNavigatedFrom clears the busy flag.
            IsBusy = true;

            // The null-conditional covers a timer already released by Destroy.
            _timer?.Start();

            // A return to this page (the page above it closed, e.g. the password page that signed
            // in), or any other parameter type, leaves the page busy, with only the diagnostics
            // timer running.
            if (!parameters.IsNavigatingBack && parameters is StartupParameters pageParameters)
            {
                // Request the notification permission on Android if not prompted yet
                if (_deviceInfoService.DeviceOS == DeviceOS.Android && !_applicationPersistentSettings.PromptedToEnablePushNotifications)
                {
                    // The permission result is not inspected. The flag is set whatever the answer,
                    // so the prompt is requested once per persisted settings.
                    await _permissionsService.GetPermission(Permission.Notifications).RequestAsync();
                    // Prevent permission prompt from showing when the popups are enabled later in the application
                    _applicationPersistentSettings.PromptedToEnablePushNotifications = true;
                }
                
                // Disabled the demo system configuration, it could be enabled as a user setting
                _demoSystemService.EnableDemoSpecificConfiguration(false);
        
                await _shareLocationService.InitializeLocationSharingAsync();
                
                // Show Unsupported version popup on startup if supported
                if (pageParameters.Startup && !_applicationPersistentSettings.DisableUnsupportedVersionPopup && _unsupportedOSVersionService.ShouldShowMessage)
                {
                    await _unsupportedOSVersionService.ShowMessagePopupAsync();
                }
            
                // An incoming VoIP call launch takes precedence over both auto sign-in and the
                // landing page.
                if (_applicationBootstrapService.AppLaunchMode is ApplicationLaunchMode.IncomingVoIPCall)
                {
                    await IncomingCallPageNavigationHelper.NavigateToIncomingCallPageAsync(NavigationService, true);
                }
                // Show sign-in if startup
                else if (pageParameters.AutoSignIn && TrySignInWithAutoSignIn())
                {
                    // Nothing
                }
                else
                {
                    // Reached when AutoSignIn is false or no previous sign-in exists.
                    await NavigationService.NavigateAsync(Pages.SignInLandingPage.Id, new SignInLandingPageParameters(), animated: true);
                }
            }
        }
        catch (Exception e)
        {
            // A failing step is logged and the remaining steps are skipped. The page stays busy,
            // with only the timer running.
            _logger.LogError(e, "An error has occurred while navigating");
        }
    }

    /// <summary>
    /// States not matched below are ignored. IsSigningIn is set here but not cleared; only
    /// OnNavigatedTo resets it.
    /// </summary>
    private async void OnStateChanged(object sender, IState state)
    {
        switch (state)
        {
            case SignInFailedState _:
                CanCancelSignIn = false;
                // A failed auto sign-in falls back to the same landing page that a non-auto
                // startup opens.
                await NavigationService.NavigateAsync(Pages.SignInLandingPage.Id, new SignInLandingPageParameters(),
                    animated: true);
                break;
            
            case SignInSucceededState:
                CanCancelSignIn = false;
                break;
            
            case PerformSignInState performSignInState:
                CanCancelSignIn = true;
                IsSigningIn = true;
                // The localized format receives the directory of the sign-in info being used as
                // its argument.
                ConnectingToDirectoryString = string.Format(ResourcesProvider.GetString("STE_LABEL_CONNECTING_TO_DIRECTORY"), performSignInState.SignInInfo.Directory);
                break;
                    
            }
    }
    
    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            // The field is nulled afterward, so a repeated Destroy skips this block and the other
            // timer uses see null.
            if (_timer != null)
            {
                _timer.Elapsed -= OnTimerElapsed;
                _timer.Close();
                _timer.Dispose();
                _timer = null;
            }
            
            DisposeAutoSignInFeedbackLoop();
        }

        base.Destroy(destroying);
    }

    private void OnTimerElapsed(object sender, ElapsedEventArgs e)
    {
        // The timer stops itself, so the button is revealed once per arrival and stays visible
        // until OnNavigatedTo hides it.
        ShowDiagnosticsButton = true;
        _timer?.Stop();
    }

    private void ShowDiagnosticsCommandExecute()
    {
        // Not awaited; navigation failures are only logged.
        NavigationService.NavigateAsync(Pages.MainDiagnosticsPage.Id)
            .OnException(exception => _logger.LogError(exception, "An exception was thrown while navigating to diagnostics"))
            .FireAndForget();
    }

    private void CancelCommandExecute()
    {
        // Does nothing when no auto sign-in loop exists.
        _autoSignInFeedbackLoop?.Publish(new CancelEvent());
    }

    /// <summary>
    /// Signs in again to the system last signed into, through the landing page loop: the stored
    /// token is checked, then used. Returns false when there is no such system, and the sign-in
    /// page is shown instead.
    /// </summary>
    private bool TrySignInWithAutoSignIn()
    {
        var lastSignInInfo = _signInHistoryService.GetLastSignedInWith();
        if (lastSignInInfo is null)
        {
            return false;
        }

        // The previous loop is disposed first, so only one loop at a time feeds OnStateChanged.
        RebuildAutoSignInFeedbackLoop();
        // GetTokenInfoAsync is handed over as a delegate for the loop to call with the selected
        // sign-in info.
        _autoSignInFeedbackLoop.Publish(new ServerSelectedEvent(lastSignInInfo, GetTokenInfoAsync));
        return true;
    }

    private void RebuildAutoSignInFeedbackLoop()
    {
        DisposeAutoSignInFeedbackLoop();
        BuildAutoSignInFeedbackLoop();
    }

    private void DisposeAutoSignInFeedbackLoop()
    {
        if (_autoSignInFeedbackLoop is null)
        {
            return;
        }

        // The handler is detached before disposal. Clearing the field makes CancelCommand and
        // later rebuilds see no loop.
        _autoSignInFeedbackLoop.StateChanged -= OnStateChanged;
        _autoSignInFeedbackLoop.Dispose();
        _autoSignInFeedbackLoop = null;
    }

    private void BuildAutoSignInFeedbackLoop()
    {
        // The loop starts from ResolveServerStatusesState with an empty set of sign-in infos.
        _autoSignInFeedbackLoop = _signInLandingPageFeedbackLoopBuilder.Build(new ResolveServerStatusesState(Enumerable.Empty<SignInInfo>()));

        _autoSignInFeedbackLoop.StateChanged += OnStateChanged;
        // The handler is subscribed before Start, so states raised once the loop runs reach
        // OnStateChanged.
        _autoSignInFeedbackLoop.Start();
    }

    private Task<TokenInfo> GetTokenInfoAsync(SignInInfo signInInfo)
    {
        return _signInInfoTokenService.GetTokenInfoAsync(signInInfo);
    }
}
