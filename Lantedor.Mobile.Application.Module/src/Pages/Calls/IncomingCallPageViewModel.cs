/*
 * Backs the incoming-call page. During initialization it gets a call controller from a factory,
 * shows the caller's name and extension, and forwards answer and decline to that controller. It
 * subscribes to push-notification call results at construction. A failed result for the displayed
 * call shows an error and starts a two-second timer, whose tick closes all modal pages and
 * restores the application's default mode. Forward navigation to the page lets it appear over the
 * lock screen, and destruction reverses that and tears down the subscription and timer.
 */
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Diagnostics;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Core.Timers;
using ITimer = Lantedor.Mobile.Core.Timers.ITimer;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Workspace.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Lantedor.Workspace.Events;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Pages.Calls;

public sealed class IncomingCallPageViewModel : PageViewModelBase
{
    /// <summary>
    /// Delay in seconds between showing a call-setup error and closing the page; it becomes the
    /// timer interval in the constructor.
    /// </summary>
    public const int CALL_CLOSE_TIMEOUT_SECONDS = 2;

    /// <summary>
    /// Null until InitializeAsync receives an IncomingCallNavigationParameter; OnCallResult and
    /// InitializeDetails tolerate the null.
    /// </summary>
    private IVoIPIncomingCallController _pushNotificationCallInitiator;
    private readonly IVoIPIncomingCallControllerFactory _pushNotificationCallInitiatorFactory;
    private readonly VoIPPushNotificationResultEvent _voIPPushNotificationResultEvent;
    private readonly IApplicationBootstrapService _applicationBootstrapService;
    private readonly ITimer _timer;
    private readonly ILogger _logger;
    private readonly IScreenLockManagerService _screenLockManagerService;
    private string _mainText;
    private string _secondaryText;
    private bool _isCallAnswered;


    public string MainText
    {
        get => _mainText;
        set => SetProperty(ref _mainText, value);
    }

    public string SecondaryText
    {
        get => _secondaryText;
        set => SetProperty(ref _secondaryText, value);
    }

    public bool IsCallAnswered
    {
        get => _isCallAnswered;
        set => SetProperty(ref _isCallAnswered, value);
    }

    public ICommand DeclineCommand { get; private set; }
    public ICommand AnswerCommand { get; private set; }

    public IncomingCallPageViewModel(
        INavigationService navigationService,
        IVoIPIncomingCallControllerFactory pushNotificationCallInitiatorFactory,
        VoIPPushNotificationResultEvent voIPPushNotificationResultEvent,
        IApplicationBootstrapService applicationBootstrapService,
        ITimer timer,
        ILogger<IncomingCallPageViewModel> logger,
        ICommandBuilder commandBuilder,
        IScreenLockManagerService screenLockManagerService
        )
        : base(navigationService, commandBuilder)
    {
        _pushNotificationCallInitiatorFactory = pushNotificationCallInitiatorFactory;
        DeclineCommand = CreateCommandThatObserveAndChangeIsBusy(Decline);
        AnswerCommand = CreateCommandThatObserveAndChangeIsBusy(Answer);
        _voIPPushNotificationResultEvent = voIPPushNotificationResultEvent;
        _voIPPushNotificationResultEvent.Subscribe(OnCallResult);
        _applicationBootstrapService = applicationBootstrapService;
        _timer = timer;
        // The handler is attached here and detached in Destroy; the timer only starts when
        // OnCallResult sees a failure.
        _timer.OnIntervalElapsed += CallShouldCloseTimeout;
        _timer.Interval = TimeSpan.FromSeconds(CALL_CLOSE_TIMEOUT_SECONDS);
        _screenLockManagerService = screenLockManagerService;
        _logger = logger;
    }

    protected override void Destroy(bool destroying)
    {
        // Runs on every Destroy call, while unsubscribing and timer teardown happen only when
        // destroying is true.
        _screenLockManagerService?.DontAppearWhenLocked();
        base.Destroy(destroying);
        if (destroying)
        {
            _voIPPushNotificationResultEvent.Unsubscribe();
            _timer.Stop();
            _timer.OnIntervalElapsed -= CallShouldCloseTimeout;
            _timer.Dispose();
        }
    }

    private void InitializeDetails()
    {
        // Starts from empty details so both texts are still set when no controller exists; in that
        // case IsCallAnswered keeps its current value.
        WebRtcCallDetails details = WebRtcCallDetails.CreateEmpty();
        if (_pushNotificationCallInitiator != null)
        {
            details = _pushNotificationCallInitiator.GetCallDetails();
            IsCallAnswered = _pushNotificationCallInitiator.IsCallAnswered;
        }

        MainText = details.ContactName;
        SecondaryText = details.Extension.ToString();
    }

    private void Decline()
        => _pushNotificationCallInitiator.PerformDecline();

    private void Answer()
    {
        IsCallAnswered = true;
        _pushNotificationCallInitiator.PerformAnswer();
    }

    private void OnCallResult(PushNotificationCallResult result)
    {
        WebRtcCallDetails callDetails = _pushNotificationCallInitiator?.GetCallDetails();
        // Reacts only to a failure whose CallId matches the displayed call. Successes, results for
        // other calls, and results arriving before a controller exists are ignored.
        if (callDetails is not null && result is not null &&
            callDetails.CallId == result.CallId && !result.Succeeded)
        {
            MainText = "Error";
            SecondaryText = "An error occurred while establishing the call";
            _timer.Start();
        }
    }

    /// <summary>
    /// This handler is async void, so the catch is what keeps a failure in closing modals or
    /// restoring the mode from escaping the timer callback.
    /// </summary>
    private async void CallShouldCloseTimeout(object sender, TimerElapsedEventArgs e)
    {
        try
        {
            await base.NavigationService.CloseAllModalAsync();
            _applicationBootstrapService.RestoreApplicationDefaultMode();
        }
        catch (Exception ex)
        {
             _logger.LogError(ex,"An error occurred while attempting to restore the application to default mode");
        }
    }

    public override Task OnNavigatedTo(NavigationParameters parameters)
    {
        // Skipped on back navigation, so returning to this page does not request lock-screen
        // display again.
        if (!parameters.IsNavigatingBack)
        {
            _screenLockManagerService?.AppearWhenLocked();
        }
        
        return base.OnNavigatedTo(parameters);
    }

    public override Task InitializeAsync(NavigationParameters parameters)
    {
        // Any other parameter type leaves the controller null and the texts unset.
        if (parameters is IncomingCallNavigationParameter incomingCallParameters)
        {
            _pushNotificationCallInitiator = _pushNotificationCallInitiatorFactory.Create(incomingCallParameters.IsForPushNotificationCall);
            InitializeDetails();
        }

        return base.InitializeAsync(parameters);
    }
}
