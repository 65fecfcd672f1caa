/*
 * Backs a popup shown while the connection to the server is lost or being restored, and completes
 * the caller's bool task with true once the logon service reports LoggedOn, or with false on
 * Cancel or when an optional auto-cancel timer fires. InitializeAsync reads the parameters, sets
 * up the timer and the initial messages. OnNavigatedTo waits a fixed minimum, subscribes to logon
 * state changes, optionally waits before showing the dialog, then either completes immediately if
 * already logged on or shows the dialog. State changes refresh the messages and busy flag, end the
 * display delay on success and start the timer when logon begins. Destroy unsubscribes and
 * releases the timer.
 */
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;
using Timer = System.Timers.Timer;

namespace Lantedor.Mobile.Application.Pages.Login.ViewModels;

public sealed class ConnectingPopupPageViewModel : PageViewModelBase
{
    #region Constants
    /// <summary>
    /// Delay applied at the start of OnNavigatedTo before the popup subscribes to state changes or
    /// checks whether it is already logged on.
    /// </summary>
    private const int MinShowTimeInMs = 750;

    #endregion

    #region Members

    private readonly ILogonService _logonService;
    private readonly ILogger<ConnectingPopupPageViewModel> _logger;
    private Timer _autoCancelTimer;
    private readonly IThreadService _threadService;
        
    private TaskCompletionSource<bool> _taskCompletion;
    /// <summary>
    /// Cancelled on LoggedOn so a pending display delay ends early.
    /// </summary>
    private readonly CancellationTokenSource _messageDelayCancellationTokenSource = new();

    private bool   _isTryingToResume;
    private string _connectionLostMessage;
    private string _reconnectMessage;
    private bool _isLoggedOn;
    private bool _isDialogVisible = false;
    /// <summary>
    /// Set in Destroy so that OnNavigatedTo, resuming after its delays, does not subscribe on a
    /// destroyed popup.
    /// </summary>
    private bool _isDestroyed;

    #endregion

    #region Properties

    public IActionCommand   CancelCommand { get; }
    public IActionCommand   SignInCommand { get; }

    public string ConnectionLostMessage
    {
        get => _connectionLostMessage;
        set => SetProperty(ref _connectionLostMessage, value);
    }

    public string ReconnectMessage
    {
        get => _reconnectMessage;
        set => SetProperty(ref _reconnectMessage, value);
    }

    public bool IsLoggedOn
    {
        get => _isLoggedOn;
        set => SetProperty(ref _isLoggedOn, value);
    }

    public bool IsDialogVisible
    {
        get => _isDialogVisible;
        set => SetProperty(ref _isDialogVisible, value);
    }

    #endregion

    #region Constructors

    public ConnectingPopupPageViewModel(INavigationService navigationService, ILogonService logonService, 
        ICommandBuilder commandBuilder,
        ILogger<ConnectingPopupPageViewModel> logger,
        IThreadService threadService) : base(navigationService, commandBuilder)
    {
        _logonService = logonService;
        CancelCommand = commandBuilder.Build(OnCancelCommandExecute);
        SignInCommand = commandBuilder.Build(OnSignInCommandExecute);
        _logger = logger;
        _threadService = threadService;
    }

    #endregion

    #region Overrides
        
    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);
            
        if (parameters is not ConnectingPopupParameters pageParameters) return;
            
        // The timer is created only for a positive interval and is not started; it only starts on
        // a Resuming state.
        _autoCancelTimer = pageParameters.AutoCancelTimeoutInMs > 0 ? new Timer(pageParameters.AutoCancelTimeoutInMs) : null;
        _taskCompletion = pageParameters.TaskCompletion;
        // With a display delay, the dialog stays hidden until OnNavigatedTo shows it.
        IsDialogVisible = !(pageParameters.DelayBeforeDisplayingDialog.HasValue);
        SetupState(pageParameters.ShowConnectionLostMessage, true);
    }

    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);

        await Task.Delay(MinShowTimeInMs);

        try
        {
            if (parameters is not ConnectingPopupParameters pageParameters || _isDestroyed)
            {
                return;
            }

            _logonService.StateChanged += OnLogonServiceStateChanged;
            if (pageParameters.DelayBeforeDisplayingDialog.HasValue)
            {
                // If the token is cancelled during this wait, Task.Delay throws and the catch
                // below logs it, so the rest is skipped in that case as well.
                await Task.Delay(pageParameters.DelayBeforeDisplayingDialog.Value,
                    _messageDelayCancellationTokenSource.Token);

                if (_messageDelayCancellationTokenSource.IsCancellationRequested) return;
            }

            // Already logged on after the waits, so the task completes without showing the dialog.
            if (_logonService.State == LogonServiceState.LoggedOn)
            {
                // TrySetResult is used everywhere so that whichever of success, Cancel or timeout
                // comes first wins and later attempts are ignored instead of throwing.
                _taskCompletion?.TrySetResult(true);
            }
            else
            {
                IsDialogVisible = true;
                SetupState(pageParameters.ShowConnectionLostMessage, true);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while navigating");
        }
    }

    /// <summary>
    /// Raised by System.Timers.Timer on a thread-pool thread; the timer is stopped only when this
    /// call is the one that completes the task.
    /// </summary>
    private void CancelTimerOnElapsed(object sender, System.Timers.ElapsedEventArgs elapsedEventArgs)
    {
        if (_taskCompletion?.TrySetResult(false) is true)
        {
            _autoCancelTimer?.Stop();
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// The busy flag follows whether logon is in progress at call time. Example: with the state
    /// LoggedOff, _isTryingToResume becomes false and the reconnect message is cleared whatever
    /// showResuming asked for.
    /// </summary>
    private void SetupState(bool showConnectionLostMessage, bool showResuming)
    {
        ResetMessages(showConnectionLostMessage, showResuming);

        _isTryingToResume = _logonService.State is LogonServiceState.LoggingOn;
        IsBusy = _isTryingToResume;
            
        if (!_isTryingToResume)
        {
            ReconnectMessage = string.Empty;
        }
    }

    private void ResetMessages(bool showConnectionLostMessage, bool showResuming)
    {
        ConnectionLostMessage = showConnectionLostMessage ? ResourcesProvider.GetString("STR_MESSAGE_CONNECTION_LOST") : string.Empty;
        ReconnectMessage = showResuming ? ResourcesProvider.GetString("STR_MESSAGE_TRYING_TO_RESUME") : ResourcesProvider.GetString("STR_MESSAGE_TRYING_TO_CONNECT");
    }
        
    #endregion

    #region Commands

    private void OnCancelCommandExecute()
    {
        _taskCompletion?.TrySetResult(false);
    }

    private void OnSignInCommandExecute()
    {
        IsBusy = true;
        _logonService.LogonAsync().FireAndForget();
    }
        
    #endregion

    #region Events

    private void OnLogonServiceStateChanged(object sender, LogonServiceStateChangedEventArgs e)
    {
        IsLoggedOn = e.State == LogonServiceState.LoggedOn;
        // Success ends any pending display delay and completes the task with true.
        if (IsLoggedOn)
        {
            _messageDelayCancellationTokenSource.Cancel();
            _taskCompletion?.TrySetResult(true);
            return;
        }
            
        // A resume attempt that ended LoggedOff refreshes the messages on the main thread; since
        // SetupState reads the state again, the reconnect text is cleared if the service is still
        // LoggedOff.
        if(_isTryingToResume && e.State is LogonServiceState.LoggedOff)
        {
            _threadService
                .InvokeOnMainThreadAsync(() => SetupState(true, false))
                .OnException(exception => _logger.LogWarning(exception, "Trying to change state when trying to resume connection failed."))
                .FireAndForget();
        }
        else if (e.State is LogonServiceState.LoggingOn)
        {
            // Runs on the thread that raised the event and shows the "trying to connect" text
            // without the connection-lost message.
            SetupState(false, false);

            // The timer starts only if it exists and is not already running, so repeated LoggingOn
            // events do not restart the countdown.
            if (_autoCancelTimer is not { Interval : > 0  } || _autoCancelTimer.Enabled) return;
            _autoCancelTimer.Elapsed += CancelTimerOnElapsed;
            _autoCancelTimer.Start();
        }
    }

    #endregion

    #region Destroy

    protected override void Destroy(bool destroying)
    {
        try
        {
            if (!destroying)
            {
                return;
            }
            _isDestroyed = true;
            _logonService.StateChanged -= OnLogonServiceStateChanged;

            // Without a timer (no expected parameters or no positive timeout), the cancellation
            // source is left undisposed.
            if (_autoCancelTimer is not {} timer )
            {
                return;
            }
            
            timer.Elapsed -= CancelTimerOnElapsed;
            timer.Dispose();
            _messageDelayCancellationTokenSource.Dispose();
        }
        finally
        {
            base.Destroy(destroying);
        }
    }

    #endregion
}
