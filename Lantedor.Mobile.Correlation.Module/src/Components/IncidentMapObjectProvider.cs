/*
 * Loads incidents created in the last seven days through the report service, once per clear cycle,
 * and offers those that have coordinates as map objects. The result count is capped by the role's
 * maximum-report-results setting, or by that setting's default when the role has no value. Two
 * flags make the report run only once: _isQuerying is set before the request and _isQueried after
 * a result arrives. Every query returns a snapshot copy of the stored incidents, and ClearAsync
 * empties them and resets both flags so the next query fetches again.
 */
using Lantedor.Mobile.Correlation.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Reports;
using Lantedor.Workspace;
using Lantedor.Workspace.Components;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Reports;
using Lantedor.Workspace.Services;

using System.Collections.ObjectModel;

namespace Lantedor.Mobile.Correlation.Components;

/// <summary>
/// Provides map objects for incidents.
/// </summary>
internal sealed class IncidentMapObjectProvider : MapObjectProviderBase
{
    // Fields

    static internal readonly Guid ComponentId = new Guid("{EAE15760-EF7A-4B34-80CD-F9CB44D6A349}");

    /// <summary>
    /// Holds the incidents that were kept; it is read and written only under SyncRoot.
    /// </summary>
    private readonly ObservableCollection<IncidentMapObject> _mapObjects = new ObservableCollection<IncidentMapObject>();
    private readonly object SyncRoot = new object();

    private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;
    private readonly IReportResultsService _reportResultsService;

    /// <summary>
    /// Set before the awaited request, so a query that comes in during the request skips it and
    /// returns the current, possibly empty, list.
    /// </summary>
    private bool _isQuerying;
    private bool _isQueried;

    // Properties

    /// <inheritdoc/>
    protected override ISet<string> SupportedEntityTypes => new HashSet<string>() { "Incident" };

    /// <inheritdoc/>
    public override Guid UniqueId => ComponentId;

    /// <summary>
    /// Gets the workspace.
    /// </summary>
    public IWorkspace Workspace { get; }

    /// <summary>
    /// Gets a value indicating whether the component requires geo reference.
    /// </summary>
    public override bool RequiresGeoReference => true;

    // Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="IncidentMapObjectProvider"/> class.
    /// </summary>
    /// <param name="workspace">The workspace.</param>
    /// <param name="allowedEntityTypeService">The allowed entity type service.</param>
    /// <param name="roleAdvancedSettingsService">The role advanced settings service.</param>
    /// <param name="reportResultsService">The report results service.</param>
    public IncidentMapObjectProvider(IWorkspace workspace, IAllowedEntityTypeService allowedEntityTypeService, IRoleAdvancedSettingsService roleAdvancedSettingsService, IReportResultsService reportResultsService)
        : base(allowedEntityTypeService)
    {
        Workspace = workspace;
        _roleAdvancedSettingsService = roleAdvancedSettingsService;
        _reportResultsService = reportResultsService;
    }

    /// <inheritdoc/>
    protected override async Task<IList<IMapObject>> PerformQueryAsync(MapContext context, CancellationToken token = default)
    {
        var mapObjects = new List<IMapObject>();

        // The setting's default applies unless the role settings give an integer value.
        var maxIncidents = AdvancedSettingDefinitions.MaxNumberReportResults.DefaultValue;

        if (_roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.MaxNumberReportResults.Name, out int maxReportResults))
        {
            maxIncidents = maxReportResults;
        }

        // The report runs only when no request has started and no result has been stored.
        if (_isQuerying == false && _isQueried == false)
        {
            var now = DateTime.UtcNow;

            var report = new IncidentReport();
            report.EntityLookup = true;
            report.MaxResultsCount = maxIncidents;
            // The window covers the seven days before now in UTC; for example, at noon the start
            // is noon seven days earlier.
            report.CreationTimeStart = now.AddDays(-7);
            report.CreationTimeEnd = now;

            _isQuerying = true;

            var reportResult = await _reportResultsService.GetReportResults<MobileIncidentReportResult>(report, token);

            // After cancellation the method returns an empty list without storing anything from
            // the result.
            if (token.IsCancellationRequested)
            {
                return mapObjects;
            }
            else
            {
                if (reportResult != null)
                {
                    // _isQueried is set only when a result came back.
                    _isQueried = true;

                    lock (SyncRoot)
                    {
                        foreach (var incident in reportResult.Incidents)
                        {
                            double latitude = incident.Latitude;
                            double longitude = incident.Longitude;

                            // A zero latitude or longitude counts as missing, so an incident at
                            // latitude 0 and longitude 12.5 is dropped.
                            if (latitude != 0 && longitude != 0)
                            {
                                var mapObject = new IncidentMapObject(incident);
                                _mapObjects.Add(mapObject);
                            }
                        }
                    }
                }
            }
        }

        lock (SyncRoot)
        {
            // Copied under the lock, so the caller gets a snapshot and not the live collection.
            mapObjects = new List<IMapObject>(_mapObjects);
        }

        return mapObjects;
    }

    /// <inheritdoc/>
    public override Task ClearAsync()
    {
        lock (SyncRoot)
        {
            _mapObjects.Clear();
        }

        // With both flags cleared, the next query sends the report again.
        _isQuerying = false;
        _isQueried = false;

        return Task.CompletedTask;
    }
}
