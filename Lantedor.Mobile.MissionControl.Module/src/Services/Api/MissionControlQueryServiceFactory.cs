/*
 * Builds MissionControlQueryService instances. Each one shares the client, toast message and
 * feature flag services injected once into the factory but gets its own logger. The generic
 * overload creates a logger categorized by its type argument and forwards to the overload that
 * takes a logger, which does the construction.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.MissionControl.Services.Api
{
    internal sealed class MissionControlQueryServiceFactory : IMissionControlQueryServiceFactory
    {
        private readonly IWorkspaceSecurityCenterClient _scClient;
        private readonly IToastMessageService _toastMessageService;
        private readonly IFeatureFlagService _featureFlagService;
        private readonly ILoggerFactory _loggerFactory;

        public MissionControlQueryServiceFactory(IWorkspaceSecurityCenterClient scClient, IToastMessageService toastMessageService, IFeatureFlagService featureFlagService, ILoggerFactory loggerFactory)
        {
            _scClient = scClient;
            _toastMessageService = toastMessageService;
            _featureFlagService = featureFlagService;
            _loggerFactory = loggerFactory;
        }

        public IMissionControlQueryService CreateService<TLoggerType>()
        {
            // TLoggerType only sets the log category; it need not be related to the service.
            return CreateService(_loggerFactory.CreateLogger<TLoggerType>());
        }

        public IMissionControlQueryService CreateService(ILogger logger)
        {
            // Returns a new instance on every call; nothing is cached.
            return new MissionControlQueryService(_scClient, _toastMessageService, _featureFlagService, logger);
        }
    }
}
