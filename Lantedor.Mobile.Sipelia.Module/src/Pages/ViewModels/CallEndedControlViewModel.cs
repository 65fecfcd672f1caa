/*
 * Shows the ended state of a call and leaves the call screen on its own. The timer interval is
 * fixed at two seconds and its handler is attached in the constructor, but the timer starts only
 * after the base initialisation has accepted the call parameters. When it elapses, the timer is
 * stopped and navigation out of the call runs in the background. Destroy stops the timer, detaches
 * the handler and disposes it.
 */
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Timers;
using Lantedor.Mobile.Sipelia.Extensions;
using Lantedor.Mobile.Sipelia.Services.Calls;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Microsoft.Extensions.Logging;
using ITimer = Lantedor.Mobile.Core.Timers.ITimer;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels
{
    public sealed class CallEndedControlViewModel : CallContentViewModel
    {
        private readonly ILogger                       _logger;
        private readonly ITimer                        _autoCloseTimer;

        public CallEndedControlViewModel(
            ICallService                               callService,
            ITimer                       timer,
            INavigateOutOfCallService   goBackFromCallService,
            ILogger<CallOngoingControlViewModel>       logger,
            ICommandBuilder                            commandBuilder
        ) : base(callService, goBackFromCallService, commandBuilder)
        {
            _logger = logger;
            _autoCloseTimer = timer;
            _autoCloseTimer.Interval = TimeSpan.FromSeconds(2);
            _autoCloseTimer.OnIntervalElapsed += OnIntervalElapsed;
        }

        public override async Task InitializeAsync(NavigationParameters? parameters)
        {
            await base.InitializeAsync(parameters);

            // Reached only if the base initialisation succeeded; invalid parameters throw first,
            // so the timer never starts.
            _autoCloseTimer.Start();
        }

        protected override void Destroy(bool destroying)
        {
            try
            {
                if (destroying)
                {

                    // Stopped and detached before disposal, so the handler cannot run against a
                    // disposed timer.
                    _autoCloseTimer.Stop();
                    _autoCloseTimer.OnIntervalElapsed -= OnIntervalElapsed;
                    _autoCloseTimer.Dispose();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occured while destroying");
            }
            finally
            {
                base.Destroy(destroying);
            }
        }

        private void OnIntervalElapsed(object? sender, TimerElapsedEventArgs e)
        {
            // Stopped before navigating so the timer does not keep running while navigation
            // proceeds; navigation failures are only logged.
            _autoCloseTimer.Stop();
            NavigateBackAsync().OnException(ex => _logger?.LogError(ex, "An error occured while navigatingback from callendedcontrol")).FireAndForget();
        }
    }
}
