/*
 * Hosts the page for an active call and holds one child call-content view model at a time. Call
 * updates arrive through the call service's CallStateChanged event, which is subscribed in the
 * constructor and removed in Destroy, and they are also pulled with GetActiveCallInfo whenever the
 * page is navigated to. While the page is shown, it asks the screen lock service to let it appear
 * over the lock screen, and it reverses that on leaving. A navigation request carrying
 * CallContentParameters is declined and turned into a refresh of the active call, so this page
 * updates itself rather than being opened again.
 */
using System.Windows.Input;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Extensions;
using Lantedor.Mobile.Sipelia.Pages.ViewModels.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Calls;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels
{
    public sealed class CallContentPageContainerViewModel : PageViewModelBase
    {
        private readonly ICallService            _callService;
        private readonly INavigateOutOfCallService   _goBackFromCallService;
        private readonly ILogger                             _logger;
        private readonly IScreenLockManagerService           _screenLockManagerService;
        private          CallInfo?                           _callInfo;
        private          ICallContentViewModel?              _callContentViewModel;

        public CallInfo? CallInfo
        {
            get => _callInfo;
            set => SetProperty(ref _callInfo, value);
        }

        public ICallContentViewModel? CallContentViewModel
        {
            get => _callContentViewModel;
            set
            {
                // Captured before SetProperty overwrites the field, so the replaced child can be
                // destroyed inside the change callback.
                var oldViewModel = _callContentViewModel;
                SetProperty(
                ref _callContentViewModel,
                value,
                () =>
                {
                    // Runs only on a real change: the old child is destroyed, then the new one is
                    // initialised from the current CallInfo. Initialisation is not awaited and its
                    // failure is only logged. When CallInfo is null, a null parameter is passed,
                    // and CallContentViewModel.InitializeAsync rejects that by throwing.
                    oldViewModel?.Destroy();
                    value?.InitializeAsync(CallInfo?.ToCallInfoParameter())
                        .OnException(ex => _logger?.LogError(ex, "An error occured while initializing next callContent viewmodel"))
                        .FireAndForget();
                }
            );
            }
        }

        public ICommand BackCommand { get; private init; }

        public CallContentPageContainerViewModel(
            INavigationService            navigationService,
            ICallService                  callService,
            INavigateOutOfCallService     goBackFromCallService,
            ILogger<CallContentPageContainerViewModel> logger,
            ICommandBuilder               commandBuilder,
            IScreenLockManagerService     screenLockManagerService
            )
            : base(navigationService, commandBuilder)
        {
            _callService     = callService;
            _goBackFromCallService = goBackFromCallService;
            _logger          = logger;
            _screenLockManagerService = screenLockManagerService;

            BackCommand = CreateCommandThatObserveAndChangeIsBusy(OnCommandBackExecuteAsync);

            // Subscribed here, at construction, so call events are tracked even before the first
            // navigation; the matching Unsubscribe is in Destroy.
            Subscribe();
        }

        protected override void Destroy(bool destroying)
        {
            try
            {
                if (destroying)
                {
                    Unsubscribe();
                    CallContentViewModel?.Destroy();
                }
            }
            catch (Exception ex)
            {
                // Errors from unsubscribing or destroying the child are logged rather than thrown,
                // and the finally block still runs base.Destroy.
                _logger.LogError(ex, "An error occured while disposing view model");
            }
            finally
            {
                base.Destroy(destroying);
            }
        }

        public override Task OnNavigatedFrom()
        {
            _screenLockManagerService?.DontAppearWhenLocked();
            return base.OnNavigatedFrom();
        }

        public override Task OnNavigatedTo(NavigationParameters parameters)
        {
            // Paired with DontAppearWhenLocked in OnNavigatedFrom. The refresh pulls the active
            // call, because events may have been missed while away.
            _screenLockManagerService?.AppearWhenLocked();
            RefreshCallContent();
            return base.OnNavigatedTo(parameters);
        }

        public override Task<bool> CanNavigateAsync(NavigationParameters parameters)
        {
            // Navigation without CallContentParameters proceeds as normal.
            if (parameters is not CallContentParameters)
            {
                return Task.FromResult(true);
            }

            // CallId is not read; the refresh always uses the service's active call, and returning
            // false declines the navigation.
            RefreshCallContent();
            return Task.FromResult(false);
        }

        private void Subscribe()
            => _callService.CallStateChanged += OnCallStateChanged;

        private void Unsubscribe()
            => _callService.CallStateChanged -= OnCallStateChanged;

        private Task OnCommandBackExecuteAsync()
                => NavigateBackAsync();

        private Task<INavigationResult> NavigateBackAsync()
            => _goBackFromCallService.NavigateOutOfCallAsync();

        private bool TryUpdateCall(CallInfo? call)
        {
            // A null call leaves the current CallInfo untouched and reports false.
            if (call != null)
            {
                CallInfo = call;
                return true;
            }

            return false;
        }

        private void OnCallStateChanged(Guid callId, CallInfo callInfo)
        {
            // With nothing tracked yet, an update for any call is taken. After that, only updates
            // whose id matches are taken: when tracking call A, an event for call B is ignored.
            if (CallInfo == null || CallInfo.Id == callId)
                TryUpdateCall(callInfo);
        }

        private void RefreshCallContent()
        {
            CallInfo? call = _callService.GetActiveCallInfo();
            if (!TryUpdateCall(call))
            {
                // The previous CallInfo is kept; only a warning is logged.
                _logger?.LogWarning("Failed to update the call, call service returned null");
            }
        }
    }
}
