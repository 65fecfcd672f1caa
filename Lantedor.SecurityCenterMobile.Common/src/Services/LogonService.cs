/*
 * Keeps the mobile app's server session alive. It logs on automatically from the last saved
 * sign-in and its token, retrying while failures are retryable. It also handles manual and
 * server-switch logoff, reacts to sign-outs that nobody requested, and handles moves to and from
 * the background. The constructor wires client events and a disabled timer, and Initialize must
 * run afterwards to resolve the other services these methods use and to subscribe to lifecycle
 * events. Going to background arms the timer, whose callback marks the session inactive, renews
 * the token and suspends the session. On resume, an inactive, logged-off session either retries
 * logon or goes back to login. State changes reach listeners only through FireStateChanged, while
 * _hasReturnedToLogin and IsDisconnectedPopupShown stop login navigation and the reconnect popup
 * from running twice.
 */
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.Pages.Login;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Enums;
using static Lantedor.Mobile.Interfaces.Pages;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Standard.Connection;
using Lantedor.Workspace;
using Lantedor.Workspace.Data;
using Lantedor.Workspace.Events;
using NavigationType = Lantedor.Mobile.Core.Services.NavigationType;
using Microsoft.Extensions.Logging;
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.SecurityCenterMobile.Common.Services;

public partial class LogonService : Lantedor.Mobile.Interfaces.Services.ILogonService
{
    #region Variables

    /// <summary>
    /// Used both as the connecting popup's auto-cancel timeout and as the upper bound Sleep applies
    /// to the resume popup delay, so 30 s is the longest the delay can be.
    /// </summary>
    private const double LoginAutoCancelTimeoutInMs = 30000;
    /// <summary>
    /// Lower bound Sleep applies to DelayResumingFromBackground, so a role value of 200 ms becomes
    /// 1 s.
    /// </summary>
    private const int MinimumDelayPopupResumingFromBackgroundInMs = 1000;

    /// <summary>
    /// Default grace period before the session is suspended; Sleep may replace it with a clamped
    /// role setting for a single sleep.
    /// </summary>
    private readonly TimeSpan SleepGracePeriod = AdvancedSettingDefinitions.SleepGracePeriod.DefaultValue;
    private readonly IWorkspaceSecurityCenterClient _scClient;
    private readonly INavigationService _navigationService;
    private readonly IOidcClientSignInService _openIdConnectClientSignInService;
    private readonly ILogonPersistentSettings _logonPersistentSettings;
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;
    private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;
    private readonly IThreadService _threadService;
    private readonly ILinkHandlerService _linkHandlerService;
    private readonly ILogger _logger;

    private ISignInHistoryService _signInHistoryService;
    private ICertificateValidatorService _certificateValidator;
    private ISignInInfoTokenService _signInInfoTokenService;
    /// <summary>
    /// Replaced on each token logon attempt; ShowDisconnectedPopup cancels it when the user
    /// dismisses the connecting popup, which ends the running attempt.
    /// </summary>
    private CancellationTokenSource _loginCanceltoken;
    /// <summary>
    /// True while the logging-off popup is shown, so ProcessSignedOut and repeated
    /// LogoffManuallyAsync calls do nothing during that time.
    /// </summary>
    private bool _isSigningOffManually = false;

    private AppLifeCycleEvent _appLifeCycleEvent;
    private UserSignInStatusUpdateEvent _userSignInStatusUpdateEvent;

    /// <summary>
    /// Lets the grace-period callback and ResumeAsync run one at a time, so resume never inspects
    /// the session halfway through a suspend.
    /// </summary>
    private SemaphoreSlim _sleepSemaphore = new SemaphoreSlim(1);
    /// <summary>
    /// Lets LogonAsync bodies run one at a time; a retry scheduled from finally runs only after
    /// this is released.
    /// </summary>
    private SemaphoreSlim _loginSemaphore = new SemaphoreSlim(1);
    /// <summary>
    /// Incremented on each LogonAsync and reset to zero when logon ends with success or a
    /// non-retryable failure.
    /// </summary>
    private int _signinAttemptsCount;
    /// <summary>
    /// Starts true, so no popup, login navigation or retry loop happens before the first successful
    /// logon; the client's logged-on event clears it and ReturnToLoginAsync sets it again.
    /// </summary>
    private bool _hasReturnedToLogin = true;
    /// <summary>
    /// Delay before the connecting popup appears on resume; Sleep resets it to the default each
    /// time and may override it with a clamped role value.
    /// </summary>
    private TimeSpan DelayResumingFromBackground = AdvancedSettingDefinitions.DelayResumingFromBackground.DefaultValue;
    private bool IsDisconnectedPopupShown { get; set; }

    public event EventHandler<LogonServiceStateChangedEventArgs> StateChanged;

    /// <summary>
    /// Set when ProcessSignedOut takes its unrequested-disconnect branch; ReturnToLoginAsync clears
    /// it.
    /// </summary>
    public bool HasDisconnectedUnintentionnaly { get; private set; }
    /// <summary>
    /// Set when the grace period ends while logged on and cleared when the client reports logged
    /// on; ProcessSignedOut and ResumeAsync branch on it.
    /// </summary>
    public bool HasDisconnectedFromInactivity { get; private set; }
    /// <summary>
    /// Set by LogOffToSwitchServersAsync so that the sign-out which follows sends the user to login
    /// with automatic sign-in.
    /// </summary>
    public bool HasDisconnectedToSwitchServers { get; private set; } = false;

    public LogonServiceState State { get; private set; }

    /// <summary>
    /// One-shot timer, disabled until Sleep gives it a due time; ResumeAsync disables it again.
    /// </summary>
    private readonly Timer _sleepTimer;

    #endregion

    public LogonService(IWorkspaceSecurityCenterClient client,
                        INavigationService navigationService,
                        IOidcClientSignInService oidcClientSignInService,
                        IApplicationPersistentSettings applicationPersistentSettings,
                        ILogonPersistentSettings logonPersistentSettings,
                        IRoleAdvancedSettingsService roleAdvancedSettingsService,
                        ILinkHandlerService linkHandlerService,
                        ILogger<LogonService> logger,
                        IThreadService threadService)
    {
        _scClient = client;
        _navigationService = navigationService;
        _openIdConnectClientSignInService = oidcClientSignInService;
        _logonPersistentSettings = logonPersistentSettings;
        _applicationPersistentSettings = applicationPersistentSettings;
        _roleAdvancedSettingsService = roleAdvancedSettingsService;
        _linkHandlerService = linkHandlerService;
        _logger = logger;
        _threadService = threadService;
        // Infinite due time and infinite period, so the callback cannot fire until Sleep arms it.
        _sleepTimer = new Timer(OnSleepGracePeriodEnds, null, Timeout.Infinite, Timeout.Infinite);
        // Done in the constructor so client events are handled even before Initialize runs.
        SubscribeSecurityCenterClient();
    }

    /// <summary>
    /// Must run before any lifecycle event, logon or logoff, because those paths use the services
    /// and events resolved here.
    /// </summary>
    public void Initialize(IContainerProvider container)
    {
        _signInHistoryService = container.Resolve<ISignInHistoryService>();
        _certificateValidator = container.Resolve<ICertificateValidatorService>();
        _signInInfoTokenService = container.Resolve<ISignInInfoTokenService>();
        _appLifeCycleEvent = container.Resolve<AppLifeCycleEvent>();
        _userSignInStatusUpdateEvent = container.Resolve<UserSignInStatusUpdateEvent>();

        // From here on, background and foreground steps drive Sleep and ResumeAsync.
        _appLifeCycleEvent.Subscribe(OnAppLifeCycleEvent);
    }

    //
    // Unexpectedly disconnected from SC, client can be logged in with Computer, Dispatch or Sift
    //
    public void ProcessSignedOut() {
        //do not process if logoff is done manually, because a memory leak exists when we try to nav to disconnected popup page while logoffpopup is still open
        if (_isSigningOffManually) return;
        try
        {
            _logger.LogInformation("ProcessSignedOut, HasDisconnectedFromInactivity:{HasDisconnectedFromInactivity}, LastSignOutMethod:{LastSignOutMethod}", HasDisconnectedFromInactivity, _scClient.LastSignOutMethod);
            // LoggedOff is raised before any branch, so listeners see it even when a silent
            // disconnect returns early.
            FireStateChanged(LogonServiceState.LoggedOff);

            // A silent disconnect is left for LogonAsync to reconnect, so no navigation or popup
            // happens here.
            if(_scClient.LastSignOutMethod == SignOutMethod.SilentlyDisconnect) {
                return; //going to logonasync
            }
            // A requested logoff during a server switch returns to login with AutoSignIn, so
            // sign-in starts again without user input.
            if (!HasDisconnectedFromInactivity &&  _scClient.LastLogoffHasBeenRequested && HasDisconnectedToSwitchServers) {
                StartupParameters StartupParameters = new StartupParameters { AutoSignIn = true };
                ReturnToLoginAsync(StartupParameters).OnException(e => _logger.LogError(e, "Error while returning to login page from ProcessSignedOut when switching servers")).FireAndForget();
            }
            else if (!HasDisconnectedFromInactivity && _scClient.LastLogoffHasBeenRequested)
            {
                // A requested logoff that was not caused by inactivity goes to the login page with
                // default parameters.
                ReturnToLoginAsync().OnException(e => _logger.LogError(e, "Error while returning to login page from ProcessSignedOut")).FireAndForget();
            }
            else
            {
                // Inactivity disconnects also land here; they are flagged but get no popup,
                // leaving recovery to ResumeAsync when the app comes back to the foreground.
                HasDisconnectedUnintentionnaly = true;
                if (!HasDisconnectedFromInactivity && !_scClient.LastLogoffHasBeenRequested)
                {
                    //don't just show dialog if process terminated while suspended
                    ShowDisconnectedPopup();
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are only logged, so a failure here cannot bring down the caller of
            // ProcessSignedOut.
            _logger.LogError(ex, "Error while processing timed out");
        }
    }

    /// <summary>
    /// Lets the client's own events update this service's flags: a successful logon re-enables
    /// login navigation, the popup and the retry loop.
    /// </summary>
    private void SubscribeSecurityCenterClient()
    {
        _scClient.LogonStateChanged += (_, eventArgs) =>
        {
            if (eventArgs.State == LogonState.ReloggingOn)
            {
                _logger.LogInformation("Relogging on");
            }
            if(eventArgs.LoggedOn)
            {
                _hasReturnedToLogin = false;
                HasDisconnectedFromInactivity = false;
            }
        };

        _scClient.UnauthorizedAccess += (s, e) =>
        {
            // Not awaited, so the client's event raiser is not blocked; LogoffManuallyAsync
            // ignores the call if the popup is shown or a logoff is already running.
            LogoffManuallyAsync().OnException(e => _logger.LogError(e, "Error while SubscribeSecurityCenterClient, UnauthorizedAccess in SecurityCenter client" )).FireAndForget();
        };
    }

    /// <summary>
    /// Restores the session from the last sign-in and its token and reports the outcome only
    /// through StateChanged. A retryable failure fires LoggingOn with the error message, waits one
    /// second and starts LogonAsync again. This repeats until logon succeeds, a non-retryable
    /// failure occurs or the app has returned to login.
    /// </summary>
    public async Task LogonAsync(bool useLastLoadBalancedServer = false)
    {
        var success = false;
        var retryConnectAllowed = true;
        var errorMessage = string.Empty;
        try
        {
            // Taken before the attempt count changes, so attempts started at the same time run in
            // turn.
            await _loginSemaphore.WaitAsync();
            _signinAttemptsCount += 1;
            var signInInfo = GetLastSignInInfo();
            // Returns null when signInInfo is null; the next condition tests signInInfo first, so
            // a null token is never dereferenced.
            var token = await GetTokenInfoAsync(signInInfo);

            if (signInInfo is not null && token.IsTokenValid)
            {
                FireStateChanged(LogonServiceState.LoggingOn);

                // Cancels any attempt still running on the previous source before this attempt
                // gets a fresh one.
                _loginCanceltoken?.Cancel();
                _loginCanceltoken = new CancellationTokenSource();

                //step1 => connect + handshake, could fail because OIDC is triggered because of expired cert
                //step2 => Gives 2 mins for spinner to see handshake+oidc
                //cert exception isValid || !continueConnection -> cancel token
                //step3 => logonasync

                _certificateValidator.DelayValidation = true;
                using IDisposable certificateContext = CertificateHandler.CreateContextSession(certificateValidationCallback: _certificateValidator.GetCertificateValidationDelegate(),
                                                                                                onTrusted: () =>
                                                                                                {
                                                                                                    // Once the certificate is trusted, the attempt gets
                                                                                                    // 120 s before it is cancelled and delayed
                                                                                                    // validation is turned off.
                                                                                                    _loginCanceltoken?.CancelAfter(120 * 1000);
                                                                                                    _certificateValidator.DelayValidation = false; 
                                                                                                },
                                                                                                onRejected: () => ReturnToLoginAsync().OnException(e => _logger.LogError(e, "Error while returning to login page from LogonAsync")).FireAndForget());

                // With useLastLoadBalancedServer true and a remembered server, the resume form of
                // logon targets that server.
                LogonInfo logonInfo = BuildLogonInfo(signInInfo, token, useLastLoadBalancedServer);
                _logger.LogInformation("Trying to reconnect automatically to {logonInfoDirectory}..., Creds Expiration: {tokenValidity}", logonInfo.Directory, token.TokenValidUntil.ToLocalTime().ToString("G"));

                // Redirection is prevented when logon is pinned to the last load-balanced server
                // or when the persistent setting asks for it.
                _scClient.PreventRedirection = useLastLoadBalancedServer || _logonPersistentSettings.PreventRedirection;
                var result = await _scClient.LogonAsync(logonInfo, _loginCanceltoken.Token);
                // Needs both no cancellation and HTTP 200, so a cancelled result or a 401 both
                // count as failure.
                success = !result.Cancelled && result.StatusCode == HttpStatusCode.OK;

                if (!success)
                {
                    // The result decides whether the finally block retries or sends the user to
                    // login; the message goes with the LoggingOn event.
                    retryConnectAllowed = result.CanRetryConnection();
                    errorMessage = result.ExtractErrorMessage();
                }
            }
            else
            {
                // No saved sign-in or an invalid token: retryConnectAllowed stays true, so the
                // finally block neither reports LoggedOff nor resets the attempt count.
                ReturnToLoginAsync().OnException(e => _logger.LogError(e, "Error while returning to login page from LogonAsync")).FireAndForget();
            }

            if (success)
            {
                _logger.LogInformation("Logon successful");
            }
        }
        catch (Exception ex)
        {
            // Exceptions are not supposed to be thrown here, but somehow users mentionned that they have a crash at this spot.
            // The only case where we should have exceptions is if there are errors like token expired or SC refused.
            var logError = true;
            // Looks for a RestResponseException on the exception itself, then on its direct inner
            // exception; otherwise restResponseEx stays null.
            if (ex is not RestResponseException restResponseEx)
            {
                var inner = ex.InnerException as RestResponseException;
                restResponseEx = inner;
            }

            var restResponse = restResponseEx?.Response;

            if (restResponse is not null)
            {
                retryConnectAllowed = restResponse.CanRetryConnection();
                // Logged only for failures that are neither retryable nor cancelled, so a
                // cancelled, retryable failure leaves no log entry.
                logError = !retryConnectAllowed && !restResponse.Cancelled;
                errorMessage = restResponse.ExtractErrorMessage();
            }
            else
            {
                // Without a response, retryConnectAllowed stays true, so an unexpected exception
                // keeps the retry loop going.
                errorMessage = ex.Message;
            }

            if (logError)
            {
                _logger.LogInformation(ex, "Unable to login");
            }
        }
        finally
        {
            // Released before any retry starts, so the next LogonAsync can take the semaphore.
            _loginSemaphore.Release();

            // A non-retryable failure gives up and goes to the login page.
            if (!retryConnectAllowed)
            {
                // Error occurred, could not auto-reconnect or connection lost to server
                ReturnToLoginAsync().OnException(e => _logger.LogError(e, "Error while returning to login page from LogonAsync")).FireAndForget();
            }
            else if (!success && !_hasReturnedToLogin)
            {
                // The state is already LoggingOn, but a non-empty message still makes
                // FireStateChanged raise the event so the error text reaches listeners.
                FireStateChanged(LogonServiceState.LoggingOn, errorMessage);
                // One-second pause between attempts.
                await Task.Delay(TimeSpan.FromSeconds(1));
                // Not awaited, so this call completes while the next attempt runs.
                LogonAsync().FireAndForget();
            }

            // In any case (success or failure), we are not logging in anymore
            if (retryConnectAllowed == false || success == true)
            {
                // Only final outcomes reach here; a retryable failure leaves the state at
                // LoggingOn.
                FireStateChanged(success ? LogonServiceState.LoggedOn : LogonServiceState.LoggedOff);

                // Reset only when logon ends for good.
                _signinAttemptsCount = 0;
            }
        }
    }

    /// <summary>
    /// Sets the switch flag before logging off, so the resulting sign-out makes ProcessSignedOut
    /// return to login with automatic sign-in.
    /// </summary>
    public async Task LogOffToSwitchServersAsync()
    {
        var lastSignInInfo = GetLastSignInInfo();
        _logger.LogInformation("Switching servers to : {lastSignInInfoDirectory}", lastSignInInfo?.Directory);
        HasDisconnectedToSwitchServers = true;

        //navigate to loggingoff popup without just awaiting cause timing issue on which view needs to appear
        LoggingOffPopupParameters parameters = new();
        // The logging-off popup is shown before the logoff request is sent.
        await _navigationService.NavigateAsync(LoggingOffPopup.Id, parameters);
        await _scClient.ManualLogoffAsync();
    }

    /// <summary>
    /// Runs on the main thread. It shows the logging-off popup only when logged on, then always
    /// returns to login, with the caller's parameters if any were given.
    /// </summary>
    public Task LogoffManuallyAsync(StartupParameters navigationParameters = null)
    {
        // Does nothing while the reconnect popup is shown or another manual logoff is running.
        if (IsDisconnectedPopupShown || _isSigningOffManually) return Task.CompletedTask;
        return _threadService.InvokeOnMainThreadAsync(async () =>
        {
            try
            {
                if (_scClient.IsLoggedOn && _navigationService is not null)
                {
                    //navigate to loggingoff popup without just awaiting cause timing issue on which view needs to appear
                    _isSigningOffManually = true;
                    // Waits for the popup to close; ClearToken is passed to it, and the bool
                    // result is not used.
                    await _navigationService.NavigateAsyncWithResult<bool>(LoggingOffPopup.Id, new LoggingOffPopupParameters { ClearToken = true }, true);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error has occurred while signing out");
            }
            finally
            {
                // Cleared before ReturnToLoginAsync, so later sign-outs are processed again.
                _isSigningOffManually = false; //make sure we do not propagate to ProcessSignedOut

                // Runs even when the popup failed, so the user always ends on the login page.
                await ReturnToLoginAsync(navigationParameters);
            }
        });
    }

    /// <summary>
    /// Timer callback that runs when the grace period ends. It is async void, so each failure is
    /// caught and logged here.
    /// </summary>
    private async void OnSleepGracePeriodEnds(object state)
    {
        try
        {
            await _sleepSemaphore.WaitAsync();
            _logger.LogDebug("Sleep grace period ends, renewing token and suspending session");

            if (_scClient is not null && _scClient.IsLoggedOn)
            {
                // Set before renewal and suspend, so the sign-out that may follow is handled as an
                // inactivity disconnect.
                HasDisconnectedFromInactivity = true;

                try
                {
                    // Retries are disabled, so the calls below fail fast instead of holding the
                    // semaphore.
                    _scClient.Rest.RetryCount = 0;

                    //A timer is involved here and we adjust retry duration so we do not lock up phones. 
                    //Locking up has been encountered during a test when Maui could not open a popup/page and so TokenExpired does not go forward as expected and code doesn't call following sleep period.
                    if (_scClient.IsLoggedOn)
                    {
                        // Not awaited, so suspension proceeds without waiting for the renewal.
                        _scClient.RenewTokenAsync().FireAndForget();
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Error while renewing token before going into background");
                }

                try
                {
                    if (_scClient.IsLoggedOn)
                    {
                        // The logged-on check is repeated because the client may have dropped
                        // since the outer check; in that case it logs off instead.
                        await _scClient.SuspendApplicationAsync();
                    }
                    else
                    {
                        _logger.LogWarning("We were not able to suspend application for GPS tracking since we were disconnected before advising server");
                        _scClient.LogoffAsync().FireAndForget();
                    }
                }
                catch (Exception ex)
                {
                    //disconnect directly if we can not suspend the app
                    _scClient.LogoffAsync().FireAndForget();
                    _logger.LogError(ex, "Error while suspending the app before going into background");
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error in sleep grace period ends");
        }
        finally
        {
            // Released in every path, so ResumeAsync can proceed.
            _sleepSemaphore.Release();
        }
    }

    /// <summary>
    /// async void bridge from the lifecycle switch to ResumeAsync.
    /// </summary>
    private async void OnResume()
    {
        await ResumeAsync();
    }

    private void OnSleep()
    {
        Sleep();
    }

    /// <summary>
    /// Returns null for a null signInInfo, so callers must test signInInfo before reading the
    /// token.
    /// </summary>
    private async Task<TokenInfo> GetTokenInfoAsync(SignInInfo signInInfo)
    {
        if (signInInfo == null)
        {
            return null;
        }

        return await _signInInfoTokenService.GetTokenInfoAsync(signInInfo);
    }

    /// <summary>
    /// The client is going to sleep, hope it will go back, we don't want to resync the whole soft since it's not very mobile.
    /// </summary>
    private void Sleep()
    {
        // Starts from the default grace period, which is kept when the client is not logged on or
        // no role value is set.
        var sleepGracePeriod = SleepGracePeriod;
        DelayResumingFromBackground = AdvancedSettingDefinitions.DelayResumingFromBackground.DefaultValue;
        if (_scClient.IsLoggedOn)
        {
            var minimumTime = TimeSpan.FromSeconds(5);
            var maximumTime = _applicationPersistentSettings.ShareLocationToSecurityCenterEnabled ? TimeSpan.FromMinutes(3) : SleepGracePeriod;
            // Example: a role value of 2 s becomes 5 s. A value of 10 min becomes 3 min with
            // location sharing on; without sharing the maximum is the default itself.
            if (_roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.SleepGracePeriod.Name, out TimeSpan sleepPeriod))
            {
                sleepGracePeriod = sleepPeriod < minimumTime ? minimumTime : sleepPeriod;
                sleepGracePeriod = sleepGracePeriod > maximumTime ? maximumTime : sleepGracePeriod;
            }

            minimumTime = TimeSpan.FromMilliseconds(MinimumDelayPopupResumingFromBackgroundInMs);
            maximumTime = TimeSpan.FromMilliseconds(LoginAutoCancelTimeoutInMs);
            // The resume delay is clamped to between 1 s and 30 s, so a role value of 45 s becomes
            // 30 s.
            if (_roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.DelayResumingFromBackground.Name, out TimeSpan delayResume))
            {
                DelayResumingFromBackground = delayResume < minimumTime ? minimumTime : delayResume;
                DelayResumingFromBackground = DelayResumingFromBackground > maximumTime ? maximumTime : DelayResumingFromBackground;
            }
        }

        // Re-arms the one-shot timer in milliseconds; a second Sleep before it fires replaces the
        // due time.
        _sleepTimer.Change((int)sleepGracePeriod.TotalMilliseconds, Timeout.Infinite);
    }

    /// <summary>
    /// The client is resuming, it's either because the grace period was not exceeded or because the os asked the app to shutdown
    /// and so the app resume instead of a full starting.
    /// If the soft was sleeping for too long it'll resync everything and if the resync fails it'll open the login menu.
    /// </summary>
    private async Task ResumeAsync()
    {
        // Disables the timer, then checks under the sleep semaphore whether an inactive session
        // needs recovery.
        _logger.LogInformation("Resuming from background, HasDisconnectedFromInactivity: {HasDisconnectedFromInactivity}, IsLoggedOn: {IsLoggedOn}, _isDisconnectedPopupShown: {IsDisconnectedPopupShown}, _hasReturnedToLogin: {hasReturnedToLogin}", HasDisconnectedFromInactivity, _scClient.IsLoggedOn, IsDisconnectedPopupShown, _hasReturnedToLogin);

        //stop sleep period before being sleepSemaphored, if not _sleepSemaphore may be disposed after ending the wait us, if
        //if sleep period end during semaphore limit, the semaphore will not be incremented and some ResumeAsync will enter onCompleted after this sleepTimer disposed
        _sleepTimer.Change(Timeout.Infinite, Timeout.Infinite);

        try
        {
            // Waits for any grace-period callback that is running to finish before the flags are
            // read.
            await _sleepSemaphore.WaitAsync();

            // Only sessions suspended for inactivity need action; a session still within its grace
            // period simply continues.
            if (HasDisconnectedFromInactivity)
            {
                //Client was inactive
                if (!_scClient.IsLoggedOn && !IsDisconnectedPopupShown && !_hasReturnedToLogin)
                {
                    _logger.LogInformation("Resuming from background, Client not logged in...");
                    var signInInfo = GetLastSignInInfo();
                    TokenInfo tokenInfo = await GetTokenInfoAsync(signInInfo);
                    // A null signInInfo goes to the else branch, where LogonAsync finds no sign-in
                    // and returns to login itself.
                    if (signInInfo != null && !tokenInfo.IsTokenValid)
                    {
                        _logger.LogInformation("Returning to login screen, Session has expired");
                        ReturnToLoginAsync().OnException(e => _logger.LogError(e, "Error while returning to login page from ResumeAsync")).FireAndForget();
                    }
                    else
                    {
                        _logger.LogInformation("Disconnected, retrying to connect, Session not expired");
                        // Reconnects to the last load-balanced server while the connecting popup,
                        // without a lost-connection message, waits out the resume delay.
                        LogonAsync(useLastLoadBalancedServer: true).FireAndForget();
                        ShowDisconnectedPopup(false, delayBeforeDisplayingDialog: DelayResumingFromBackground);
                    }
                }
            }
        }
        finally
        {
            _sleepSemaphore.Release();
        }
    }

    /// <summary>
    /// Sends the user to the login page once per session. The state and sign-in status events are
    /// raised at once, while navigation and the OIDC sign-out run later on the main thread.
    /// </summary>
    private Task ReturnToLoginAsync(StartupParameters navigationParameters = null)
    {
        // After a return to login, further calls do nothing until the client reports logged on
        // again.
        if (_hasReturnedToLogin) return Task.CompletedTask;
        FireStateChanged(LogonServiceState.LoggedOff);

        //This event is used to keep track of when the client is properly connected to SC or not
        _userSignInStatusUpdateEvent.Publish(UserSignInStatus.LoggedOut, false);

        return _threadService.InvokeOnMainThreadAsync(async () =>
        {
            try
            {
                _logger.LogInformation("Returning to login");
                _hasReturnedToLogin = true;
                HasDisconnectedUnintentionnaly = false;

                // Default parameters when the caller passes none: no startup flow and no automatic
                // sign-in.
                navigationParameters ??=  new StartupParameters
                {
                    Startup = false,
                    AutoSignIn = false,
                };

                await _navigationService.NavigateAsync(Startup.Id, navigationParameters, false, true, NavigationType.Forward);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error has occurred while returning to logon page");
            }
            finally
            {
                // In finally, so the OIDC sign-out happens even when navigation fails.
                _openIdConnectClientSignInService.OidcSignOut();
            }
        });
    }

    /// <summary>
    /// Shows the connecting popup on the main thread unless it is already shown, the app has
    /// returned to login, or the client is logged on again.
    /// </summary>
    private void ShowDisconnectedPopup(bool showDisconnectMessage = true, TimeSpan? delayBeforeDisplayingDialog = null)
    {
        _logger.LogInformation("Show Disconnected Popup called, _isDisconnectedPopupShown:{IsDisconnectedPopupShown}, HasReturnedToLogin:{_hasReturnedToLogin}, IsLoggedOn:{IsLoggedOn}", IsDisconnectedPopupShown, _hasReturnedToLogin, _scClient.IsLoggedOn);

        if (IsDisconnectedPopupShown || _hasReturnedToLogin) return;
        if (_scClient.IsLoggedOn) return;

        async Task ShowConnectingPopupAsync()
        {
            try
            {
                // Set inside the main-thread body and cleared in finally, so a later disconnect
                // can show the popup again.
                IsDisconnectedPopupShown = true;

                ConnectingPopupParameters parameters = new ConnectingPopupParameters
                {
                    ShowConnectionLostMessage = showDisconnectMessage,
                    AutoCancelTimeoutInMs = LoginAutoCancelTimeoutInMs,
                    DelayBeforeDisplayingDialog = delayBeforeDisplayingDialog
                };

                if (_navigationService is not null)
                {
                    // A false result means the user gave up: the running logon is cancelled and
                    // the app returns to login.
                    var navigationResult = await _navigationService.NavigateAsyncWithResult<bool>(ConnectingPopup.Id, parameters, true);                   
                    if (!navigationResult.Result)
                    {
                        _loginCanceltoken?.Cancel();
                        ReturnToLoginAsync().OnException(e => _logger.LogError(e, "Error while trying to return to login")).FireAndForget();
                    }
                    else
                    {
                        // SSO/OIDC uses universal links to resume the intent-based authentication flow.
                        // If applicable (e.g. from a notification deep link), it means we're resuming from sleep
                        // before we could process a previously saved universal link.
                        // Hence, this is where we are sure connection is restored and we can check for saved links.
                        await _linkHandlerService.ProcessSavedLinkAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error has occurred while showing disconnected popup");
            }
            finally
            {
                IsDisconnectedPopupShown = false;
            }
        }


        // Not awaited; failures are only logged.
        _threadService.InvokeOnMainThreadAsync(ShowConnectingPopupAsync).OnException(exception => _logger.LogError(exception, "Showing the ConnectingPopupPage failed.")).FireAndForget();
    }

    /// <summary>
    /// Chooses the resume form only when asked to and a last load-balanced server is remembered; an
    /// empty server name falls back to the normal token logon.
    /// </summary>
    private LogonInfo BuildLogonInfo(SignInInfo signInInfo, TokenInfo tokenInfo, bool useLastLoadBalancedServer)
    {
        if (useLastLoadBalancedServer && !string.IsNullOrEmpty(_scClient.LastLoadBalancedServerUsed))
        {
            return new ResumeMobileTokenLogonInfo(_scClient.LastLoadBalancedServerUsed, signInInfo.Directory, tokenInfo.Token, signInInfo.LoadBalancedDirectories);
        }

        return new MobileTokenLogonInfo(signInInfo.Directory, tokenInfo.Token, signInInfo.LoadBalancedDirectories);
    }

    /// <summary>
    /// Always stores the new state, but raises the event only when the state changed or a message
    /// was given. For example, LoggedOff to LoggedOff with no message is silent, while LoggingOn to
    /// LoggingOn with a message fires.
    /// </summary>
    private void FireStateChanged(LogonServiceState state, string lastErrorMessage = "")
    {
        var prevState = State;
        State = state;

        // If the message content has changed, we deliberately fire the event to repopulate its content,
        // because EventArgs content can't change anymore in MAUI (on purpose by design of the MAUI EventManager).
        if (prevState != State || !string.IsNullOrEmpty(lastErrorMessage))
        {
            StateChanged?.Invoke(this, new LogonServiceStateChangedEventArgs(state, lastErrorMessage));
        }
    }

    /// <summary>
    /// Maps lifecycle steps to Sleep and Resume; any other step is ignored.
    /// </summary>
    private void OnAppLifeCycleEvent(AppLifeCycleStep appLifeCycleStep)
    {
        switch (appLifeCycleStep)
        {
            case AppLifeCycleStep.MobileAppBackground:
                OnSleep();
                break;
            case AppLifeCycleStep.MobileAppForeground:
                OnResume();
                break;
        }
    }
}
