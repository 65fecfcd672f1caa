/*
 * Keeps a snapshot of system-level values to attach to tracked analytics events: system id,
 * Security Center version, demo-system flag and language. The snapshot is built in the
 * constructor. It is rebuilt whenever role information changes or the Culture setting changes, and
 * each rebuild raises InformationChanged so consumers can fetch the new values. Readers get the
 * current list reference without taking the lock.
 */
namespace Lantedor.Mobile.Application.Services.Analytics;

using System.ComponentModel;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Core.Services.Analytics;
using Lantedor.Mobile.Interfaces.Services.Role;

/// <summary>
/// Provides system specific information to the telemetry to be tracked.
/// </summary>
internal sealed class AnalyticsSystemInformationProvider : IAnalyticsEventInformationProvider
{
    private readonly IRoleInformationService _roleInformationService;
    private readonly IDemoSystemService _demoSystemService;
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;

    /// <summary>
    /// Replaced as a whole on each update and never changed in place, so a reader holding the
    /// previous reference still has a complete list.
    /// </summary>
    private IEnumerable<KeyValuePair<string, string>> _analyticsSystemInformation = new List<KeyValuePair<string, string>>();
    private readonly object _analyticsSystemInformationLock = new();

    /// <summary>
    /// Initializes a new instance of the <see cref="AnalyticsSystemInformationProvider"/> class.
    /// </summary>
    /// <param name="roleInformationService">The role information service.</param>
    /// <param name="demoSystemService">Detects if a Security Center role is from the demo system.</param>
    /// <param name="applicationPersistentSettings">Synchronizes the application persistent settings.</param>
    public AnalyticsSystemInformationProvider(IRoleInformationService roleInformationService, IDemoSystemService demoSystemService, IApplicationPersistentSettings applicationPersistentSettings)
    {
        _demoSystemService = demoSystemService;
        _applicationPersistentSettings = applicationPersistentSettings;
        _applicationPersistentSettings.PropertyChanged += OnApplicationSettingsChanged;

        _roleInformationService = roleInformationService;
        roleInformationService.InformationChanged += OnRoleInformationChanged;

        // This first build runs after both subscriptions. InformationChanged has no subscribers
        // yet during construction, so the call only fills the snapshot.
        UpdateAnalyticsSystemInformation();
    }

    /// <inheritdoc />
    public event EventHandler? InformationChanged;

    /// <inheritdoc />
    public IEnumerable<KeyValuePair<string, string>> GetInformationToAddToTrackedEvent() => _analyticsSystemInformation;

    private void UpdateAnalyticsSystemInformation()
    {
        lock (_analyticsSystemInformationLock)
        {
            // A missing Security Center version becomes an empty string. The demo flag is
            // recomputed from the current directory on each rebuild, and the boolean is rendered
            // with ToString as "True" or "False".
            _analyticsSystemInformation = new List<KeyValuePair<string, string>>
            {
                new("SystemId", _roleInformationService.SystemId),
                new("SecurityCenterVersion", _roleInformationService.SecurityCenterVersion?.ToString() ?? string.Empty),
                new("IsDemoSystem", _demoSystemService.IsDemoSystem(_roleInformationService.Directory).ToString()),
                new("Language", _applicationPersistentSettings.Culture.ToString()),
            };

            // Raised while the lock is still held, so a rebuild on another thread waits until
            // these handlers return.
            InformationChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    private void OnRoleInformationChanged(object sender, EventArgs eventArgs) => UpdateAnalyticsSystemInformation();

    private void OnApplicationSettingsChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
        // Language is the only snapshot value taken from these settings, so other property changes
        // are ignored.
        if (propertyChangedEventArgs.PropertyName == nameof(IApplicationPersistentSettings.Culture))
        {
            UpdateAnalyticsSystemInformation();
        }
    }
}
