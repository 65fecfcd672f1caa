namespace Lantedor.Mobile.Application.Services.Analytics;

using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Analytics;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Workspace;

/// <summary>
/// Provides application specific information to the telemetry to be tracked.
/// </summary>
internal sealed class AnalyticsAppInformationProvider : IAnalyticsEventInformationProvider
{
    private readonly IEnumerable<KeyValuePair<string, string>> _appProperties;

    /// <summary>
    /// Initializes a new instance of the <see cref="AnalyticsAppInformationProvider"/> class.
    /// </summary>
    /// <param name="appInfoService">The application informatio service.</param>
    /// <param name="environmentService">The environment service.</param>
    public AnalyticsAppInformationProvider(IAppInfoService appInfoService, IEnvironmentService environmentService)
    {
        // Both values are captured once here, so later changes are not reflected. This class never
        // raises InformationChanged.
        _appProperties = new Dictionary<string, string>
        {
            { "AppVersion", appInfoService.AppVersionString },

            // ReSharper disable once StringLiteralTypo
            { "IsHorizon", environmentService.IsHorizonEnvironmentActive().ToString() },
        };
    }

    /// <inheritdoc />
    public event EventHandler? InformationChanged;

    /// <inheritdoc />
    public IEnumerable<KeyValuePair<string, string>> GetInformationToAddToTrackedEvent() => _appProperties;
}
