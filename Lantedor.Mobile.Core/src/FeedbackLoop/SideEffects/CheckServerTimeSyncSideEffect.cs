using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Analytics;
using Lantedor.Mobile.Core.Timers;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Core.FeedbackLoop.SideEffects
{
    /// <summary>
    /// Compares the clock of a server (the Date header of its answer) with the device's. A device
    /// clock far from the server's makes the server refuse the sign-in tokens, so the gap is
    /// logged and reported to analytics. The check never fails the flow it runs in.
    /// </summary>
    public sealed class CheckServerTimeSyncSideEffect
    {
        /// <summary>
        /// The largest gap between the two clocks that is still taken as in sync.
        /// </summary>
        public static readonly TimeSpan MaximumTimeDifference = TimeSpan.FromMinutes(5);

        private readonly IHttpsRequestService _httpsRequestService;
        private readonly ITimeProvider _timeProvider;
        private readonly IAnalyticsService _analyticsService;
        private readonly ILogger _logger;

        public CheckServerTimeSyncSideEffect(IHttpsRequestService httpsRequestService, ITimeProvider timeProvider,
            IAnalyticsService analyticsService, ILoggerFactory loggerFactory)
        {
            _httpsRequestService = httpsRequestService;
            _timeProvider = timeProvider;
            _analyticsService = analyticsService;
            _logger = loggerFactory?.CreateLogger<CheckServerTimeSyncSideEffect>();
        }

        /// <summary>
        /// Reads the clock of the server at <paramref name="url"/> and reports when the device's
        /// differs from it by more than <see cref="MaximumTimeDifference"/>.
        /// </summary>
        public async Task ExecuteAsync(string url, CancellationToken token)
        {
            try
            {
                using var response = await _httpsRequestService.GetAsync(url, token).ConfigureAwait(false);
                var serverTime = response.Headers.Date;
                if (serverTime == null)
                {
                    _logger?.LogInformation("{url} did not tell its time", url);
                    return;
                }

                var difference = _timeProvider.Now.ToUniversalTime() - serverTime.Value.UtcDateTime;
                if (difference.Duration() <= MaximumTimeDifference)
                {
                    return;
                }

                _logger?.LogWarning("The device's clock is {difference} off the clock of {url}", difference, url);
                _analyticsService?.TrackEvent("ServerTimeNotSynchronized", new Dictionary<string, string>
                {
                    ["DifferenceInSeconds"] = ((long)difference.TotalSeconds).ToString(System.Globalization.CultureInfo.InvariantCulture),
                });
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
            }
            catch (Exception exception)
            {
                _logger?.LogInformation(exception, "The time of {url} could not be read", url);
            }
        }
    }
}
