/*
 * Keeps a cached view of correlated data for the mobile client. Each time the workspace client
 * connects, InitAsync reads the server version, loads data source registrations with their
 * descriptors and state models, registers an event filter for geofence areas, then runs an initial
 * time-windowed query whose results seed a per-datum stateful cache. Two query paths run side by
 * side: native correlation reports when SupportsNativeCorrelation is set, and custom reports with
 * JSON filter data otherwise; the query methods and event preprocessing branch on that flag.
 * Incoming events whose data type is registered are merged into the same cache through
 * ProcessDatum. Disconnection clears the registration, descriptor, state and datum caches.
 */
namespace Lantedor.Mobile.Correlation.Services
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Common;
    using Lantedor.Client;
    using Lantedor.Mobile.Client.Model;
    using Lantedor.Mobile.Correlation.Maps;
    using Lantedor.Mobile.Core;
    using Lantedor.Mobile.Core.Services;
    using Lantedor.Mobile.Interface;
    using Lantedor.Mobile.Interfaces.Data;
    using Lantedor.Mobile.Interfaces.Services;
    using static Lantedor.Plugins.Correlation.Constants;
    using Lantedor.Plugins.Correlation.Contracts;
    using Lantedor.Plugins.Correlation.DatumVisualization.Contracts;
    using Lantedor.Plugins.Correlation.Models;
    using Lantedor.Plugins.Correlation.ReportFilter;
    using Lantedor.Plugins.Correlation.Searching;
    using Lantedor.Resources;
    using Lantedor.Sdk.Rest.Client.Client.Enumerations;
    using Lantedor.Sdk.Rest.Client.Client.Event;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Client.Reports;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using Lantedor.Workspace.Common;
    using Lantedor.Workspace.Components.Maps;
    using Lantedor.Workspace.Reports;
    using Lantedor.Workspace.Services;
    using Newtonsoft.Json;

    using Application = Microsoft.Maui.Controls.Application;
    using Datum = Lantedor.Mobile.Correlation.Common.Datum;
    using DatumKey = Lantedor.Mobile.Interfaces.Data.DatumKey;
    using DatumTypeKey = Lantedor.Mobile.Interfaces.Data.DatumTypeKey;
    using GeoCoordinate = Lantedor.Client.GeoCoordinate;
    using IDatum = Lantedor.Mobile.Interfaces.Data.IDatum;

    /// <summary>
    /// Service that retrieves correlated data. The correlated data is sourced from the
    /// Correlation role using the native correlation queries available in Securen Center 5.10
    /// or Legacy custom queries
    /// </summary>
    public sealed class CorrelationService : ICorrelationService, IRegistrationService, IDisposable
    {
        /// <summary>
        /// Applied as the Timeout of every report this service sends, native and legacy alike.
        /// </summary>
        private const int QueryTimeout = 15000; // ms
        /// <summary>
        /// Added to the legacy event filter's custom event type ids next to the CustomEvent type.
        /// </summary>
        private const int AllCustomEvents = 0;
        /// <summary>
        /// Fallback for CorrelationRadius when the advanced setting is missing, empty or cannot be
        /// parsed.
        /// </summary>
        private static readonly Distance DefaultCorrelationRadius = new Distance(0.5, DistanceUnit.StatuteMiles);
        /// <summary>
        /// Fallback for CorrelationTimeRange when the advanced setting is missing.
        /// </summary>
        private static readonly TimeSpan DefaultCorrelationTimeRange = TimeSpan.FromMinutes(30);

        /// <summary>
        /// Filled by SetupRegistrations and guarded by locking the list itself; event preprocessing
        /// checks incoming data types against it, and the initial query takes its types from it.
        /// </summary>
        private readonly List<IDataSourceRegistration> _registrations = new List<IDataSourceRegistration>();
        /// <summary>
        /// Keyed by source role and data type; SetupRegistrations clears it before refilling, so it
        /// always mirrors the last registration load.
        /// </summary>
        private readonly ConcurrentDictionary<DatumTypeKey, IDatumDescriptor> _descriptors = new ConcurrentDictionary<DatumTypeKey, IDatumDescriptor>();
        /// <summary>
        /// SetupRegistrations adds to this with TryAdd but does not clear it, so a state model
        /// already stored for a key stays until a disconnect clears the dictionary.
        /// </summary>
        private readonly ConcurrentDictionary<DatumTypeKey, IDatumStateModel> _states = new ConcurrentDictionary<DatumTypeKey, IDatumStateModel>();
        /// <summary>
        /// Cache of stateful datums by datum key; ProcessDatum is the only writer and ActiveDatums
        /// reads it, both locking this dictionary object.
        /// </summary>
        private readonly ConcurrentDictionary<DatumKey, IStatefulDatum> _statefulDatums = new ConcurrentDictionary<DatumKey, IStatefulDatum>();

        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly IEventService _eventService;
        private readonly IMapService _mapService;
        private readonly IToastMessageService _toastMessageService;
        private readonly IReportResultsService _reportResultsService;

        /// <summary>
        /// The types that are excluded from the query
        /// </summary>
        private static readonly HashSet<Guid> ExcludedRegistrations = new HashSet<Guid>()
        {
            PredefinedCorrelatableTypes.LprRead,
            PredefinedCorrelatableTypes.LprHit
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="CorrelationService" /> class.
        /// </summary>
        /// <param name="scClient">The security center client.</param>
        /// <param name="eventService">The event service client.</param>
        /// <param name="mapService">The map service client.</param>
        /// <param name="toastMessageService">The toast message service client.</param>
        /// <param name="reportResultsService">The report result service client.</param>
        public CorrelationService(IWorkspaceSecurityCenterClient scClient, IEventService eventService, IMapService mapService, IToastMessageService toastMessageService, IReportResultsService reportResultsService)
        {
            _workspaceSecurityCenterClient = scClient;
            // Handlers are attached before the IsLoggedOn check, so a connection that completes
            // after construction still starts initialization through the Connected handler.
            _workspaceSecurityCenterClient.Connected += OnWorkspaceSecurityCenterClientConnected;
            _workspaceSecurityCenterClient.Disconnected += OnWorkspaceSecurityCenterClientDisconnected;

            _eventService = eventService;
            _mapService = mapService;
            _toastMessageService = toastMessageService;
            _reportResultsService = reportResultsService;
            // Every event that passes through the event service reaches OnEventServicePreprocess,
            // which filters it by type and registered data type.
            _eventService.Preprocess += OnEventServicePreprocess;

            // When the client is already logged on, the Connected event may already have fired, so
            // initialization is started here instead.
            if (_workspaceSecurityCenterClient.IsLoggedOn)
            {
                // The task is discarded; InitAsync catches and traces its own exceptions, so none
                // go unobserved.
                _ = Task.Run(() => InitAsync());
            }
        }

        /// <summary>
        /// Occurs when a datum is updated
        /// </summary>
        public event EventHandler<DatumUpdatedEventArgs> DatumUpdated;

        /// <summary>
        /// Occurs when a datum event is received
        /// </summary>
        public event EventHandler<DatumEventReceivedEventArgs> EventReceived;

        /// <summary>
        /// Occurs when the initial query is completed
        /// </summary>
        public event EventHandler<InitialQueryCompletedEventArgs> InitialQueryCompleted;

        /// <summary>
        /// Occurs when the active registrations have changed
        /// </summary>
        public event EventHandler RegistrationsChanged;

        /// <summary>
        /// Gets the active statefull datums
        /// </summary>
        public IList<IStatefulDatum> ActiveDatums
        {
            get
            {
                // Same lock object as ProcessDatum, so the snapshot is not taken while an entry is
                // being added or updated.
                lock (_statefulDatums)
                {
                    // A copy is returned, so callers can enumerate it while events keep changing
                    // the cache.
                    return _statefulDatums.Values.ToList();
                }
            }
        }

        /// <summary>
        /// Gets the correlation radius.
        /// </summary>
        public Distance CorrelationRadius
        {
            get
            {
                var correlationRadius = DefaultCorrelationRadius;
                string correlationRadiusString = null;
                // The advanced setting is looked up by the property name; with a null client the
                // comparison with true is false and the default stays.
                if (_workspaceSecurityCenterClient?.AdvancedSettings.TryGetValue(nameof(CorrelationRadius), out correlationRadiusString) == true)
                {
                    // Empty or unparsable values keep the default of 0.5 statute miles rather than
                    // failing.
                    if (!string.IsNullOrEmpty(correlationRadiusString) && Distance.TryParse(correlationRadiusString, out var parsedRadiusSpan))
                    {
                        correlationRadius = parsedRadiusSpan;
                    }
                }

                return correlationRadius;
            }
        }

        /// <summary>
        /// Gets the correlation time range.
        /// </summary>
        public TimeSpan CorrelationTimeRange
        {
            get
            {
                var correlationTimeRange = DefaultCorrelationTimeRange;
                TimeSpan advancedCorrelationTimeRange = TimeSpan.MinValue;
                // When the setting is found its TimeSpan replaces the 30 minute default as is,
                // with no range check.
                if (_workspaceSecurityCenterClient?.AdvancedSettings.TryGetValue(nameof(CorrelationTimeRange), out advancedCorrelationTimeRange) == true)
                {
                    correlationTimeRange = advancedCorrelationTimeRange;
                }

                return correlationTimeRange;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the service is ready.
        /// </summary>
        public bool IsReady { get; private set; } = false;

        /// <summary>
        /// Gets the state models
        /// </summary>
        public IDictionary<DatumTypeKey, IDatumStateModel> States
        {
            get
            {
                // Locks the dictionary object and returns a copy, so the caller's view does not
                // change under later registration loads or disconnects.
                lock (_states)
                {
                    return new Dictionary<DatumTypeKey, IDatumStateModel>(_states);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether native correlation is supported.
        /// </summary>
        public bool SupportsNativeCorrelation { get; private set; }

        /// <summary>
        /// Gets the registration descriptor for the specified datum type.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        /// An <see cref="IDatumDescriptor" />.
        /// </returns>
        public IDatumDescriptor GetDescriptor(DatumTypeKey key)
        {
            lock (_descriptors)
            {
                // TryGetValue leaves the result null when the type is not registered, so callers
                // get null for unknown keys.
                _descriptors.TryGetValue(key, out var result);
                return result;
            }
        }

        /// <summary>
        /// Lists the active datasource registrations
        /// </summary>
        /// <returns>The list of datasource registrations</returns>
        public List<DatasourceRegistration> ListRegistrations()
        {
            lock (_registrations)
            {
                // Capacity is the full registration count, an upper bound because some entries may
                // be skipped below.
                var result = new List<DatasourceRegistration>(_registrations.Count);
                foreach (var registration in _registrations)
                {
                    // Only registrations of the concrete DataSourceRegistration type can be
                    // converted; any other implementation is left out of the result.
                    if (registration is DataSourceRegistration dsr)
                    {
                        result.Add(dsr.ToPlugin());
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Queries the datums within the specified location and radius and time.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="textSearch">The text based search expression.</param>
        /// <param name="maxResults">The result count.</param>
        /// <returns>Returns the datums that corelate to the specified values</returns>
        public Task<IList<IDatum>> QueryAsync(GeoCoordinate location, string textSearch, int? maxResults = null)
        {
            // Radius and time range are read from the advanced settings on each call, so changes
            // apply to the next query.
            return QueryAsync(location, CorrelationRadius, CorrelationTimeRange, textSearch, maxResults);
        }

        /// <summary>
        /// Queries the datums within the specified location, radius and time.
        /// </summary>
        /// <param name="location">The location around which to query datums</param>
        /// <param name="radius">The radius around which to query datums</param>
        /// <param name="timeRange">The time range in which to query datums</param>
        /// <param name="textSearch">The text based search expression</param>
        /// <param name="maxResults">The result count</param>
        /// <returns>Returns the datums that correlate to the specified values</returns>
        public async Task<IList<IDatum>> QueryAsync(GeoCoordinate location, Distance radius, TimeSpan timeRange, string textSearch, int? maxResults = null)
        {
            // Stays empty when the report returns nothing, so callers never receive null from the
            // native path.
            IList<IDatum> result = new List<IDatum>();

            if (SupportsNativeCorrelation)
            {
                //Using native correlation in scsdk 5.10.
                CorrelationQueryBaseReport report;
                // A non-empty text search uses the text report, which carries no location, radius
                // or time window.
                if (!string.IsNullOrEmpty(textSearch))
                {
                    var correlationReport = new CorrelationDefaultTextReport();
                    correlationReport.DefaultText = textSearch;

                    report = correlationReport;
                }
                else
                {
                    var correlationReport = new CorrelationReport();
                    // The time window counts back from the current UTC time.
                    correlationReport.ReferenceTimeUtc = DateTime.UtcNow;
                    correlationReport.TimeWindow = timeRange;
                    // The report takes meters; the default 0.5 statute miles becomes about 804.67
                    // meters.
                    correlationReport.Radius = radius.ToMeters().Value;
                    // With no location the CenterPoint stays unset.
                    if (location != null)
                    {
                        var coord = new Lantedor.Sdk.Rest.Client.Client.Model.MapEntity.Coordinate()
                        {
                            Latitude = location.Latitude,
                            Longitude = location.Longitude
                        };
                        correlationReport.CenterPoint = coord;
                    }

                    report = correlationReport;
                }

                report.Timeout = QueryTimeout;
                // A null maxResults is passed through unchanged.
                report.MaxResultsCount = maxResults;

                var reportResult = await _reportResultsService.GetReportResults<MobileCorrelatedDatumReportResult>(report);
                // A null report result or a null row list both give an empty list.
                if (reportResult?.DatumResults != null)
                {
                    foreach (var res in reportResult.DatumResults)
                    {
                        result.Add(new Datum(res));
                    }
                }
            }
            else
            {
                // If we are using legacy versions of SC, fallback to the legacy queries.
                var legacyLocation = location != null
                    ? new Plugins.Correlation.Models.GeoCoordinate(location.Latitude, location.Longitude)
                    : Plugins.Correlation.Models.GeoCoordinate.Unknown;
                // A null location becomes the legacy Unknown coordinate, because QueryLegacyAsync
                // reads Latitude and Longitude from it.
                result = await QueryLegacyAsync(legacyLocation, radius, timeRange, textSearch, maxResults);
            }
            
            return result;
        }

        /// <summary>
        /// Queries the datums with the specified keys.
        /// </summary>
        /// <param name="keys">The keys.</param>
        /// <returns>Returns the datums that correlate to the specified values</returns>
        public async Task<IList<IDatum>> QueryAsync(IList<DatumKey> keys)
        {
            // The keys list must not be null, since both branches enumerate it.
            IList<IDatum> result = new List<IDatum>();

            if (SupportsNativeCorrelation)
            {
                //Using native correlation in scsdk 5.10.
                var report = new Lantedor.Sdk.Rest.Client.Client.Reports.CorrelationDatumsByIdReport();
                foreach (var k in keys)
                {
                    // Each key is copied field by field into the report's own key type.
                    report.Keys.Add(new Lantedor.Sdk.Rest.Client.Client.Event.CorrelationEvent.DatumKey()
                    {
                        SourceId = k.SourceId,
                        SourceRole = k.SourceRole,
                        DataType = k.DataType
                    });
                }

                // No MaxResultsCount is set here, so the key list alone bounds the result.
                report.Timeout = QueryTimeout;

                var reportResult = await _reportResultsService.GetReportResults<MobileCorrelatedDatumReportResult>(report);
                if (reportResult?.DatumResults != null)
                {
                    foreach (var res in reportResult.DatumResults)
                    {
                        result.Add(new Datum(res));
                    }
                }
            }
            else
            {
                // If we are using legacy versions of SC, fallback to the legacy queries.
                result = await QueryLegacyAsync(keys);
            }
            return result;
        }

        /// <summary>
        /// Loads a specific datum
        /// </summary>
        /// <param name="key">The key of the datum to load</param>
        public async void LoadDatum(DatumKey key)
        {
            try
            {
                // Reuses the key query, so native or legacy lookup follows
                // SupportsNativeCorrelation.
                var datums = await QueryAsync(new List<DatumKey>() { key });
                // A null or empty result goes to the not-found branch.
                if (datums?.Count >= 1)
                {
                    // Only the first datum is shown, even if several come back.
                    var datum = datums[0];
                    bool isClusterable = datum.GetIsClusterable(this);
                    // The pin's map object is marked as not event based because it comes from a
                    // lookup rather than an event.
                    var mapObject = new DatumMapObject(datum, isEventBased: false, isClusterable: isClusterable);

                    // A 150 meter area around the datum's location, used for both the stored
                    // bounds and the view area.
                    var bounds = new GeoBounds(new GeoCoordinate(datum.Location.Latitude, datum.Location.Longitude), 150); // meters

                    // Without a map service the datum is still loaded, but nothing is shown.
                    if (_mapService != null)
                    {
                        _mapService.LastSearchResultTappedBounds = bounds;
                        _mapService.SetViewArea(bounds);

                        var pin = new SearchPinInfo(mapObject);

                        _mapService.SetSearchPin(pin);
                    }
                }
                else
                {
                    // The user sees a short toast, while the trace also records the key that was
                    // not found.
                    var message = ResourcesProvider.GetString("STE_UNABLE_TO_FIND_DATA", false);
                    _toastMessageService.DisplayShortToast(message);

                    Application.Current.Trace("Information", message + Environment.NewLine + key, string.Empty);
                }
            }
            catch (Exception ex)
            {
                Application.Current.Trace("Error occured while loading specific datum", ex);
            }
        }

        private async Task InitAsync()
        {
            try
            {
                // Set first because SetupRegistrations and the initial query both branch on this
                // flag.
                SupportsNativeCorrelation = _workspaceSecurityCenterClient.SecurityCenterVersion >= Lantedor.Mobile.Client.Globals.SecurityCenterVersion510;

                // Registrations must be loaded before the initial query, which takes its data
                // types, descriptors and state models from them.
                await SetupRegistrations();

                if (SupportsNativeCorrelation)
                {
                    await QueryCorrelatedEvents();
                }
                else
                {
                    await QueryCorrelatedEventsLegacy();
                }
            }
            catch (Exception ex)
            {
                Application.Current.Trace("Error occured while initializing the Correlation service", ex);
            }
        }

        /// <summary>
        /// Builds one event filter, for correlation events or, in legacy mode, for all custom
        /// events, scoped to the given geofence ids and the polygons they contain, then registers
        /// it with the client.
        /// </summary>
        private async Task DownloadGeofences(ICollection<Guid> geofences)
        {
            var filter = new EventFilter();

            // Client message parsing need to be updated to use new API
            if (SupportsNativeCorrelation)
            {
                // nameof yields the event type name as the filter string.
                filter.EventTypes.Add(nameof(CorrelationEvent));
            }
            else
            {
                filter.EventTypes.Add(EventTypes.CustomEvent);
                filter.CustomEventTypeIds.Add(AllCustomEvents);
            }

            // A null collection registers no filter; an empty one still registers the filter with
            // no entities added.
            if (geofences is not null)
            {
                foreach (var geofenceId in geofences)
                {
                    try
                    {
                        // Reset for each geofence, so a map entity from one id never leaks into
                        // the next.
                        MobileMapEntity mapEntity = null;

                        // Get the entity from entity type AREA
                        var areaEntity =
                                await _workspaceSecurityCenterClient.GetEntityAsync<IAreaEntity>(geofenceId,
                                    new string[] { nameof(IAreaEntity.Link) }
                                );

                        // Get the actual map entity used by the area
                        // This will contains a list of all the map objects
                        if (areaEntity is not null)
                        {
                            // The geofence id joins the filter only when it resolves as an area.
                            filter.Entities.Add(geofenceId);
                            // The area's Link names the map entity that holds its map objects.
                            mapEntity =
                                await _workspaceSecurityCenterClient.GetEntityAsync<MobileMapEntity>(
                                    areaEntity.Link,
                                    new string[] { nameof(MobileMapEntity.Id) });
                        }

                        // Get the map entity directly from the MapEntity guid
                        if (mapEntity is null)
                        {
                            mapEntity =
                                await _workspaceSecurityCenterClient.GetEntityAsync<MobileMapEntity>(
                                    geofenceId);
                        }

                        if (mapEntity is not null)
                        {
                            var mapObjects = await mapEntity.GetMapObjectsAsync(true, null);
                            if (mapObjects is not null)
                            {
                                foreach (var mo in mapObjects)
                                {
                                    // Only polygon map objects with a link add their linked entity
                                    // id to the filter.
                                    if (mo.Type == EntityTypeId.Polygon)
                                    {
                                        if (mo.Link.HasValue)
                                        {
                                            filter.Entities.Add(mo.Link.Value);
                                        }
                                    }
                                }
                            }
                            mapEntity = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure for one geofence is traced and the loop moves on to the next.
                        Application.Current.Trace("Error occured while downloading geofence's map entity", ex);
                    }
                }

                // Registered once after the loop, with whatever entities were gathered, even when
                // some geofences failed.
                await _workspaceSecurityCenterClient.AddFilter(filter);
            }
        }

        /// <summary>
        /// Collects the data types for the initial query and, per state field, the state values
        /// whose behavior is Removed. For example, a state field "Status" whose state space maps
        /// "Closed" and "Void" to Removed gives filteredFields["Status"] = {"Closed", "Void"}.
        /// Returns false when no type qualifies.
        /// </summary>
        private bool GetInitialQueryRegistrationsTypes(out HashSet<Guid> types, out Dictionary<string, HashSet<string>> filteredFields)
        {
            types = new HashSet<Guid>();
            filteredFields = new Dictionary<string, HashSet<string>>();
            lock (_registrations)
            {
                foreach (var registration in _registrations)
                {
                    // LprRead and LprHit types are never part of the initial query.
                    if (ExcludedRegistrations.Contains(registration.DataType))
                    {
                        // Excluded types
                        continue;
                    }
                    // Only event-driven registrations are queried at start-up.
                    if (registration.IsEventDriven)
                    {
                        var typeKey = new DatumTypeKey(registration.SourceRole, registration.DataType);
                        _descriptors.TryGetValue(typeKey, out var descriptor);
                        _states.TryGetValue(typeKey, out var state);
                        // A type with no stored descriptor or state model is left out altogether.
                        if (descriptor != null && state != null)
                        {
                            // Hidden types are skipped, and so are their exclusion terms.
                            if (descriptor.IsVisible)
                            {
                                // Add the dynamic filter fields if there are any
                                string field = state.StateField;
                                var fieldStates = state.StateSpace;
                                // Exclusions need both a field name and a non-empty state space.
                                if (!string.IsNullOrEmpty(field) && (fieldStates?.Count ?? 0) > 0)
                                {
                                    foreach (var pair in fieldStates)
                                    {
                                        // Only values that map to Removed become exclusion terms;
                                        // others are still returned.
                                        if (pair.Value == StatefulDatumBehavior.Removed)
                                        {
                                            // Create or get fields
                                            if (!filteredFields.TryGetValue(field, out var terms))
                                            {
                                                terms = new HashSet<string>();
                                                filteredFields.Add(field, terms);
                                            }

                                            // Add term
                                            terms.Add(pair.Key);
                                        }
                                    }
                                }

                                // Query the datum
                                types.Add(registration.DataType);
                            }
                        }
                    }
                }
            }

            // False means the callers send no native report, raise no InitialQueryCompleted and
            // leave IsReady false.
            return types.Any();
        }

        /// <summary>
        /// Runs the native initial query for the registered event-driven types over the configured
        /// time window; no center point or radius is set, so location does not narrow it.
        /// </summary>
        private async Task QueryCorrelatedEvents()
        {
            var report = new CorrelationReport();
            report.Timeout = QueryTimeout;
            report.ReferenceTimeUtc = DateTime.UtcNow; //Use time now on the server
            report.TimeWindow = CorrelationTimeRange;

            // With no qualifying type, no report is sent at all.
            if (this.GetInitialQueryRegistrationsTypes(out HashSet<Guid> types, out Dictionary<string, HashSet<string>> filteredFields))
            {
                report.DataTypes.AddRange(types);

                // Add the dynamic filter fields if there are any
                foreach (var kv in filteredFields)
                {
                    string field = kv.Key;
                    HashSet<string> terms = kv.Value;  

                    var searchTerm = new CorrelationReport.CorrelationSearchParameter();
                    searchTerm.FieldName = field;
                    searchTerm.VariableValueFieldName = string.Empty;
                    searchTerm.ValueType = "String";

                    // One term gives NotEqual on that value; several are joined with commas for
                    // NotIn, for example {"Closed", "Void"} gives "Closed,Void", in the set's
                    // enumeration order.
                    if (terms.Count == 1)
                    {
                        searchTerm.Comparison = "NotEqual";
                        searchTerm.Value = terms.FirstOrDefault();
                    }
                    else
                    {
                        string notIn = string.Join(",", terms);
                        searchTerm.Comparison = "NotIn";
                        searchTerm.Value = notIn;
                    }

                    report.AdditionalParameters.Add(searchTerm);
                }

                var reportResult = await _reportResultsService.GetReportResults<MobileCorrelatedDatumReportResult>(report);
                // A null result leaves IsReady unchanged and raises no event.
                if (reportResult?.DatumResults != null)
                {
                    var result = new List<IDatum>();
                    foreach (var res in reportResult.DatumResults)
                    {
                        result.Add(new Datum(res));
                    }

                    var datums = new List<IStatefulDatum>(result.Count);
                    foreach (var datum in result)
                    {
                        // Every datum is cached by ProcessDatum, including Removed ones, so later
                        // events update them; an already cached key raises DatumUpdated instead.
                        var stateful = this.ProcessDatum(datum);
                        // Only datums whose behavior is not Removed are handed to the
                        // InitialQueryCompleted handlers.
                        if (stateful != null && stateful.Behavior != StatefulDatumBehavior.Removed)
                        {
                            datums.Add(stateful);
                        }
                    }

                    // Handlers run before IsReady becomes true, so inside them IsReady still reads
                    // false.
                    this.InitialQueryCompleted?.Invoke(this, new InitialQueryCompletedEventArgs(datums));
                    this.IsReady = true;
                }
            }
        }

        /// <summary>
        /// Wraps each source row of the native data source list report in a registration; a null
        /// result gives an empty list.
        /// </summary>
        private async Task<IList<IDataSourceRegistration>> QueryRegistrations()
        {
            var results = new List<IDataSourceRegistration>();
            
            var report = new Lantedor.Sdk.Rest.Client.Client.Reports.CorrelationListDataSourceReport();
            report.Timeout = QueryTimeout;

            var reportResult = await _reportResultsService.GetReportResults<MobileCorrelationListDataSourceReportResult>(report);
            var sourceResults = reportResult?.SourceResults;
            if (sourceResults != null)
            {
                foreach (var source in sourceResults)
                {
                    results.Add(new Common.DataSourceRegistration(source));
                }
            }

            return results;
        }

        private async Task SetupRegistrations()
        {
            // Chooses the native or legacy listing according to the flag set in InitAsync.
            var registrations = SupportsNativeCorrelation ? 
                await this.QueryRegistrations() : 
                await this.QueryRegistrationsLegacy();

            if (registrations != null)
            {
                var geofences = new HashSet<Guid>();
                lock (_registrations)
                {
                    // Registrations and descriptors are replaced as a whole, under the
                    // registration lock, so readers see either the old set or the new one.
                    _registrations.Clear();
                    _descriptors.Clear();
                    _registrations.AddRange(registrations);
                    foreach (var registration in _registrations)
                    {
                        var key = new DatumTypeKey(registration.SourceRole, registration.DataType);
                        // Guid.Empty marks a registration with no geofence map.
                        if (registration.GeofenceMapId != Guid.Empty)
                        {
                            geofences.Add(registration.GeofenceMapId);
                        }

                        // TryAdd keeps the first registration for a duplicate key and ignores
                        // later ones.
                        _descriptors.TryAdd(key, registration.Descriptor);
                        _states.TryAdd(key, registration.StateModel);
                    }
                }

                // Awaited after the lock is released, since C# does not allow await inside a lock
                // statement.
                await DownloadGeofences(geofences);
            }

            // Raised after the geofence filter is registered, and also when the registration list
            // is null.
            RegistrationsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnWorkspaceSecurityCenterClientConnected(object source, ConnectedEventArgs e)
        {
            // Every new connection repeats the full initialization on the thread pool.
            _ = Task.Run(() => InitAsync());
        }

        private void OnWorkspaceSecurityCenterClientDisconnected(object sender, DisconnectedEventArgs e)
        {
            // IsReady and SupportsNativeCorrelation keep their values until the next InitAsync
            // sets them again.
            _registrations.Clear();
            _descriptors.Clear();
            _states.Clear();
            _statefulDatums.Clear();
        }

        private void OnEventServicePreprocess(object sender, PreprocessEventArgs e)
        {
            // Stays null for events of the wrong kind or with an unregistered data type, and those
            // events are ignored.
            IDatum datum = null;
            if (SupportsNativeCorrelation)
            {
                if (e.Event is CorrelationEvent ce)
                {
                    var packet = ce.DatumValue;

                    bool isValid;
                    lock (_registrations)
                    {
                        // An event is accepted only when its data type matches a loaded
                        // registration.
                        isValid = _registrations.Any(x => x.DataType == packet.DataType);
                    }

                    if (isValid)
                    {
                        datum = new Datum(ce.DatumValue);
                    }
                }
            }
            else
            {
                if (e.Event is Lantedor.Sdk.Rest.Client.Client.Event.CustomPayloadEvent cpe)
                {
                    // Messages that do not deserialize as a custom event payload are skipped
                    // without a trace.
                    if (CustomEventPayload.TryDeserialize(cpe.Message, out var packet))
                    {
                        bool isValid;
                        lock (_registrations)
                        {
                            isValid = _registrations.Any(x => x.DataType == packet.Type);
                        }

                        if (isValid)
                        {
                            datum = Datum.FromPlugin(packet.Payload);
                        }
                    }
                }
            }

            if (datum != null)
            {
                // Merges the datum into the cache; a known key also raises DatumUpdated before
                // EventReceived.
                var stateful = this.ProcessDatum(datum);
                if (stateful != null)
                {
                    // Datums of any behavior, Removed included, are reported here, unlike in the
                    // initial query.
                    EventReceived?.Invoke(this, new DatumEventReceivedEventArgs(e.Event, stateful));
                }

            }
        }

        /// <summary>
        /// Merges a datum into the stateful cache by its DatumKey: an existing entry is updated in
        /// place, a new one is built with the state model of its type. The returned object is the
        /// cached instance.
        /// </summary>
        private IStatefulDatum ProcessDatum(IDatum datum)
        {
            IStatefulDatum result = null;

            var key = new DatumKey(datum);
            try
            {
                // Held across the update and the DatumUpdated call, so DatumUpdated handlers run
                // while ActiveDatums readers wait.
                lock (_statefulDatums)
                {
                    if (_statefulDatums.TryGetValue(key, out result))
                    {
                        // The cached object is mutated, so references held by earlier handlers see
                        // the new values.
                        result.Update(datum);
                        DatumUpdated?.Invoke(this, new DatumUpdatedEventArgs(result));
                    }
                    else
                    {
                        var typeKey = new DatumTypeKey(datum);
                        // An unregistered type leaves the state model null, and StatefulDatum is
                        // built with null.
                        _states.TryGetValue(typeKey, out var state);

                        result = new StatefulDatum(datum, state);

                        _statefulDatums.TryAdd(key, result);
                    }
                }
            }
            catch (Exception ex)
            {
                Application.Current.Trace("Error occured while building StatefulDatum", ex);
            }

            return result;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // Only the event handlers are detached; the caches are left as they are.
            if (_workspaceSecurityCenterClient != null)
            {
                _workspaceSecurityCenterClient.Connected -= OnWorkspaceSecurityCenterClientConnected;
                _workspaceSecurityCenterClient.Disconnected -= OnWorkspaceSecurityCenterClientDisconnected;
            }

            if (_eventService != null)
            {
                _eventService.Preprocess -= OnEventServicePreprocess;
            }
        }

        /// <summary>
        /// Performs a legacy correlated event query.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="timeRange">The time range.</param>
        /// <param name="textSearch">The plain text filter</param>
        /// <param name="maxResults">The result count.</param>
        /// <returns></returns>
        private async Task<IList<IDatum>> QueryLegacyAsync(Plugins.Correlation.Models.GeoCoordinate location, Distance radius, TimeSpan timeRange, string textSearch, int? maxResults = null)
        {
            // Returns only rows that Datum.FromPlugin turns into a datum; the list is empty when
            // the report returns nothing.
            var result = new List<IDatum>();

            // A new coordinate is built from the values passed in, so the Unknown coordinate keeps
            // whatever latitude and longitude it carries.
            var geoLocation = new Plugins.Correlation.Models.GeoCoordinate(location.Latitude, location.Longitude);

            var report = new CustomReport();
            report.Timeout = QueryTimeout;
            report.MaxResultsCount = maxResults;

            // A text search uses the default text report, with the current UTC time and the
            // location, but with no radius or time window.
            if (!string.IsNullOrEmpty(textSearch))
            {
                report.CustomReportId = QueryIds.DefaultTextSearchReportId;
                var filter = new DefaultTextSearchReportFilter(DateTime.UtcNow, geoLocation);
                filter.DefaultText = textSearch;
                report.FilterData = JsonConvert.SerializeObject(filter);
            }
            else
            {
                report.CustomReportId = QueryIds.GetAllCorrelatedDataQueryGuid;
                var parameters = new GeospatialAndTemporalQueryParameters(DateTime.UtcNow, geoLocation);
                parameters.TimeWindow = timeRange;
                // The legacy filter takes feet; the default 0.5 statute miles becomes 2640 feet.
                parameters.RadiusFeet = radius.ToFeet().Value;
                var filter = new GetAllCorrelatedDataReportFilter();
                filter.Parameters = parameters;
                report.FilterData = JsonConvert.SerializeObject(filter);
            }

            // Both legacy branches share one result type, where each row arrives as a JSON object
            // keyed by column names.
            var reportResult = await _reportResultsService.GetReportResults<MobileCustomReportResult>(report);
            if (reportResult?.Results != null)
            {
                foreach (var res in reportResult.Results)
                {
                    var datum = Datum.FromPlugin(res);
                    // Rows that cannot be read as a datum are dropped rather than failing the
                    // query.
                    if (datum != null)
                    {
                        result.Add(datum);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Performs a legacy correlated event query.
        /// </summary>
        /// <param name="keys">The keys.</param>
        /// <returns></returns>
        private async Task<IList<IDatum>> QueryLegacyAsync(IList<DatumKey> keys)
        {
            var result = new List<IDatum>();
            var legacyKeys = new List<Plugins.Correlation.Models.DatumKey>();
            foreach(var key in keys)
            {
                // The legacy key constructor takes data type, source role and source id, in that
                // order.
                legacyKeys.Add(new Plugins.Correlation.Models.DatumKey(key.DataType, key.SourceRole, key.SourceId));
            }
            
            var report = new CustomReport();
            report.CustomReportId = QueryIds.GetDatumsByIdReportId;
            // The key list is sent as serialized JSON filter data of the custom report.
            report.FilterData = JsonConvert.SerializeObject(new GetDatumsByIdReportFilter() { Keys = legacyKeys });
            report.Timeout = QueryTimeout;

            var reportResult = await _reportResultsService.GetReportResults<MobileCustomReportResult>(report);
            if (reportResult?.Results != null)
            {
                foreach (var res in reportResult.Results)
                {
                    var datum = Datum.FromPlugin(res);
                    if (datum != null)
                    {
                        result.Add(datum);
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Legacy counterpart of QueryCorrelatedEvents: the same type and exclusion rules, sent as
        /// a custom report whose filter carries type ids and extended attribute terms.
        /// </summary>
        private async Task QueryCorrelatedEventsLegacy()
        {
            var report = new CustomReport();
            report.CustomReportId = QueryIds.GetCorrelatedDataForTypesQueryGuid;
            report.Timeout = QueryTimeout;

            // The Unknown coordinate and no radius make the time window the only bound besides the
            // types.
            var parameters = new GeospatialAndTemporalQueryParameters(DateTime.UtcNow, Plugins.Correlation.Models.GeoCoordinate.Unknown);
            parameters.TimeWindow = CorrelationTimeRange;

            // When no type qualifies, FilterData stays unset and the report is still sent.
            if (this.GetInitialQueryRegistrationsTypes(out HashSet<Guid> types, out Dictionary<string, HashSet<string>> filteredFields))
            {
                var additionalParameters = new List<ExtendedAttributeSearchTerm>();

                // Add the dynamic filter fields if there are any
                foreach (var kv in filteredFields)
                {
                    string field = kv.Key;
                    HashSet<string> terms = kv.Value;

                    ExtendedAttributeSearchTerm searchTerm;
                    // Same rule as the native path: one term compares with NotEqual, several are
                    // joined with commas for NotIn.
                    if (terms.Count == 1)
                    {
                        searchTerm = ExtendedAttributeSearchTerm.BuildStringComparison(field, ExtendedAttributeSearchComparison.NotEqual, terms.FirstOrDefault());
                    }
                    else
                    {
                        string notIn = string.Join(",", terms);
                        searchTerm = ExtendedAttributeSearchTerm.BuildStringComparison(field, ExtendedAttributeSearchComparison.NotIn, notIn);
                    }

                    additionalParameters.Add(searchTerm);
                }

                var filter = new GetCorrelatedDataForTypesReportFilter();
                filter.TypeGuids = types.ToList();
                filter.Parameters = parameters;
                // With no exclusion terms, AdditionalQueryParameters is left unset.
                if (additionalParameters.Any())
                {
                    filter.AdditionalQueryParameters = additionalParameters;
                }

                report.FilterData = JsonConvert.SerializeObject(filter);
            }

            var reportResult = await _reportResultsService.GetReportResults<MobileCustomReportResult>(report);
            if (reportResult?.Results != null)
            {
                var result = new List<IDatum>();
                foreach (var jobject in reportResult.Results)
                {
                    var datum = Datum.FromPlugin(jobject);
                    if (datum != null)
                    {
                        result.Add(datum);
                    }
                }

                var datums = new List<IStatefulDatum>(result.Count);
                foreach (var datum in result)
                {
                    var stateful = this.ProcessDatum(datum);
                    // As on the native path, Removed datums are cached but not passed to
                    // InitialQueryCompleted.
                    if (stateful != null && stateful.Behavior != StatefulDatumBehavior.Removed)
                    {
                        datums.Add(stateful);
                    }
                }

                this.InitialQueryCompleted?.Invoke(this, new InitialQueryCompletedEventArgs(datums));
                // Set only when the report returned a row list, even an empty one.
                this.IsReady = true;
            }
        }

        /// <summary>
        /// Reads the legacy data source list: each row is loaded into a plugin registration through
        /// a JObjectLoader and wrapped in the shared registration type.
        /// </summary>
        private async Task<IList<IDataSourceRegistration>> QueryRegistrationsLegacy()
        {
            var results = new List<IDataSourceRegistration>();
            var report = new CustomReport();
            report.CustomReportId = QueryIds.ListAllDatasourcesQueryGuid;
            report.Timeout = QueryTimeout;

            var reportResult = await _reportResultsService.GetReportResults<MobileCustomReportResult>(report);
            if (reportResult?.Results != null)
            {
                foreach (var obj in reportResult.Results)
                {
                    var loader = new JObjectLoader(obj);
                    var registration = new DatasourceRegistration();
                    // Populated with default serializer settings.
                    registration.Populate(loader, new JsonSerializerSettings());

                    results.Add(new Common.DataSourceRegistration(registration));
                }
            }
            
            return results;
        }
    }
}
