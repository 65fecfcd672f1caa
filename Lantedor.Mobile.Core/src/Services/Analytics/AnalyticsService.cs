using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Core.Services.Analytics
{
    /// <summary>
    /// <see cref="IAnalyticsService"/> writing the tracked events, with the properties of every
    /// <see cref="IAnalyticsEventInformationProvider"/>, to the application's log. Nothing is
    /// recorded until it is enabled.
    /// </summary>
    public sealed class AnalyticsService : IAnalyticsService
    {
        private readonly IServiceLocator _serviceLocator;
        private readonly ILogger<AnalyticsService> _logger;
        private volatile bool _isEnabled;

        /// <summary>
        /// Initializes the service.
        /// </summary>
        public AnalyticsService(IServiceLocator serviceLocator, ILogger<AnalyticsService> logger)
        {
            _serviceLocator = serviceLocator;
            _logger = logger;
        }

        /// <inheritdoc />
        public void SetIsEnabled(bool isEnabled) => _isEnabled = isEnabled;

        /// <inheritdoc />
        public void TrackEvent(string eventName, IDictionary<string, string> properties)
        {
            if (!_isEnabled || string.IsNullOrEmpty(eventName))
            {
                return;
            }

            var allProperties = new Dictionary<string, string>();
            foreach (var provider in _serviceLocator.LocateAll<IAnalyticsEventInformationProvider>(LocateBehavior.AllAllowNull).Where(provider => provider is not null))
            {
                foreach (var (key, value) in provider.GetInformationToAddToTrackedEvent())
                {
                    allProperties[key] = value;
                }
            }

            // The event's own properties win over the common ones.
            if (properties is not null)
            {
                foreach (var (key, value) in properties)
                {
                    allProperties[key] = value;
                }
            }

            _logger.LogInformation("Analytics event {EventName}: {Properties}", eventName,
                string.Join(", ", allProperties.Select(pair => $"{pair.Key}={pair.Value}")));
        }
    }
}
