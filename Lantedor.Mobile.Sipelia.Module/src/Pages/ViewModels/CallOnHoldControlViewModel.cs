/*
 * Backs the on-hold call panel. It exposes the time the call entered its current state and a
 * command that resumes the call through the call service. After base initialization, the hold
 * start time is copied from the call info and a one-second timer starts. Each tick re-raises the
 * change notification for that unchanged time on the main thread, so bound views can refresh a
 * running count. Destroy detaches and disposes the timer before handing off to the base class.
 */
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Timers;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Microsoft.Extensions.Logging;
using System.Windows.Input;
using ITimer = Lantedor.Mobile.Core.Timers.ITimer;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels;

public sealed class CallOnHoldControlViewModel : CallContentViewModel
{
    #region Private Members

    private readonly ILogger _logger;
    private readonly IThreadService _threadService;
    private readonly ITimer _timerUpdater;

    private DateTime _callHoldUtcStartTime;

    #endregion

    #region Public Properties

    public DateTime CallHoldUtcStartTime
    {
        get => _callHoldUtcStartTime;
        set => SetProperty(ref _callHoldUtcStartTime, value);
    }

    public ICommand UnholdCommand { get; private init; }

    #endregion

    public CallOnHoldControlViewModel(
        ILogger<CallOnHoldControlViewModel> logger,
        IThreadService threadService,
        ITimer timer,
        INavigateOutOfCallService goBackFromCallService,
        ICallService callService,
        ICommandBuilder commandBuilder)
        : base(callService, goBackFromCallService, commandBuilder)
    {
        _logger = logger;
        _threadService = threadService;

        UnholdCommand = CreateCommandThatObserveAndChangeIsBusy(OnCommandUnholdExecuteAsync);

        _timerUpdater = timer;
        // new TimeSpan(0, 0, 1) is hours, minutes and seconds, so the timer fires once per second.
        _timerUpdater.Interval = new TimeSpan(0, 0, 1);
        _timerUpdater.OnIntervalElapsed += OnTimerElapsed;

    }
    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);

        // This begins the count-up timer immediamente for calls that are both active and having a
        // known state start when this view model is instantiated.
        CallHoldUtcStartTime = CallInfo.UtcStateStartTime;
        _timerUpdater.Start();
    }

    protected override void Destroy(bool destroying)
    {
        try
        {
            if (destroying)
            {
                _timerUpdater.OnIntervalElapsed -= OnTimerElapsed;
                _timerUpdater.Dispose();
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error occured while destroying");
        }
        finally
        {
            // This sits in finally so the base cleanup runs even if unsubscribing or disposing the
            // timer threw; that error is only logged, not rethrown.
            base.Destroy(destroying);
        }
    }

    private void OnTimerElapsed(object? sender, TimerElapsedEventArgs e)
    {
        _threadService.InvokeOnMainThread(() =>
        {
            // A tick queued before Destroy unsubscribed can still run here afterwards, and this
            // check stops it from notifying a torn-down view model.
            if (IsDestroyed)
            {
                return;
            }

            RaisePropertyChanged(nameof(CallHoldUtcStartTime));
        });
    }

    private Task OnCommandUnholdExecuteAsync() => CallService.UnholdAsync(CallInfo.Id);
}
