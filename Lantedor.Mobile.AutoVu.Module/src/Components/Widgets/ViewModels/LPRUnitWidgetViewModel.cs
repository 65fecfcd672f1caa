/*
 * Shows the most recent license plate read or hit for an LPR unit or patroller, and opens report
 * or detail pages for it. SetManagedItem resolves the entity, then SetEntityAsync collects the ids
 * whose events count, registers an LprRead/LprHit event filter with the client and attaches
 * OnEventReceived. Accepted events go through ProcessEvent, which replaces PlateData on the main
 * thread; for hits it then starts an asynchronous rule lookup that sets RuleName and RuleColor.
 * When the widget is created under an alarm, PostSecondaryWidgetCreationAction detaches live
 * events and instead loads the single read or hit that matches the alarm trigger from the report
 * API. A small plate-to-image cache lets a hit reuse the context image of an earlier read of the
 * same plate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.AutoVu.Common;
using Lantedor.Mobile.AutoVu.Pages;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.General.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Reports;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Lantedor.Workspace.Reports;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.AutoVu.Components.Widgets.ViewModels
{
    public sealed class LPRUnitWidgetViewModel : WidgetViewModel
    {
        public IEntity AutoVuEntity
        {
            get => _autoVuEntity;
            set => SetProperty(ref _autoVuEntity, value);
        }

        public string RuleName
        {
            get => _ruleName;
            set => SetProperty(ref _ruleName, value);
        }

        public PlateWidgetData PlateData
        {
            get => _plateData;
            // Setting a new value runs OnPlateDataChanged, which resets RuleColor to transparent,
            // so any rule color has to be applied after PlateData is assigned.
            set => SetProperty(ref _plateData, value, OnPlateDataChanged);
        }

        public IActionCommand LatestEventsCommand
        {
            get => _latestEventsCommand;
            set => SetProperty(ref _latestEventsCommand, value);
        }

        public IActionCommand TappedCommand
        {
            get => _tappedCommand;
            set => SetProperty(ref _tappedCommand, value);
        }

        public Color RuleColor
        {
            get => _ruleColor;
            set => SetProperty(ref _ruleColor, value);
        }

        /// <summary>
        /// Ids of the selected LPR unit or patroller; hit events are accepted only from these
        /// sources, and read events fall back to them when no device ids are known.
        /// </summary>
        private readonly List<Guid> _hitSources = [];
        /// <summary>
        /// Device ids of the unit, or of every LPR unit of the patroller; read events are accepted
        /// from these.
        /// </summary>
        private readonly List<Guid> _devices = [];
        private readonly INavigationService _navigationService;
        private readonly IToastMessageService _toastService;
        private readonly IThreadService _threadService;
        private readonly IReportResultsService _reportResultsService;

        /// <summary>
        /// Maps a plate string to the context image of its latest read. It is kept at five entries
        /// or fewer: once a sixth is added, the entry that enumeration yields first is removed.
        /// </summary>
        private Dictionary<string, ImageSource> _lastPlateReadImageReferences = [];
        /// <summary>
        /// Set only by ProcessEvent from live events, never by report results; LatestEventsCommand
        /// uses it to pick the report type.
        /// </summary>
        private PlateReportType _lastEventReportType;
        /// <summary>
        /// Cancelled whenever a new plate is shown, and replaced with a new source each time
        /// SetEntityAsync runs.
        /// </summary>
        private CancellationTokenSource _cancellationSource;
        /// <summary>
        /// Guid.Empty means no event filter is currently registered with the client.
        /// </summary>
        private Guid _registeredFilter;
        private IEntity _autoVuEntity;
        /// <summary>
        /// Cleared in SetManagedItem and set in SetEntityAsync only when an entity was resolved; it
        /// is the unit id passed to the plate report page.
        /// </summary>
        private Guid _autoVuEntityGuid;
        private string _ruleName;
        private PlateWidgetData _plateData;
        private IActionCommand _latestEventsCommand;
        private IActionCommand _tappedCommand;
        private Color _ruleColor = Colors.Transparent;

        public LPRUnitWidgetViewModel(IWorkspaceSecurityCenterClient scClient,
                                      INavigationService navigationService,
                                      IToastMessageService toastService,
                                      IPageDialogService pageDialogService,
                                      IExternalModuleActionService<DrawerContext> externalModuleActionService,
                                      IThreadService threadService,
                                      ILogger<LPRUnitWidgetViewModel> logger,
                                      ICommandBuilder commandBuilder,
                                      IReportResultsService reportResultsService) :
            base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
        {
            _navigationService   = navigationService;
            _toastService        = toastService;
            _threadService       = threadService;
            _reportResultsService = reportResultsService;

            LatestEventsCommand = commandBuilder.Build(OnCommandLatestEventsExecute);
            // Because the command observes PlateData, CanExecute is re-evaluated on every change,
            // so tapping stays disabled until a plate is shown.
            TappedCommand       = commandBuilder
                .ThatObservesProperty(() => PlateData)
                .Build(OnCommandTappedExecute, OnCommandTappedCanExecute);
        }

        #region WidgetViewModel

        public override async Task PostSecondaryWidgetCreationAction(object parent)
        {
            try
            {
                await base.PostSecondaryWidgetCreationAction(parent);

                // Remains null when parent is null, so the AlarmInstance check below fails and
                // nothing else runs.
                object parentObj = null;

                if (parent != null)
                {
                    // When the parameter is a group, the alarm instance is its first item
                    if (parent is IEnumerable<object> enumerale)
                        parentObj = enumerale.FirstOrDefault();
                    else
                        parentObj = parent;
                }

                // Only alarm instances are handled; any other parent leaves the widget as the base
                // call set it up.
                if (parentObj is AlarmInstance alarmInstance)
                {
                    // Always unsubscribe to stay up to date with the new data
                    UnsubscribeSecurityCenterClient();

                    PlateResultItem resultItem = null;
                    // The trigger event name picks the query. With any other name resultItem stays
                    // null and nothing is shown, although the live event handler has already been
                    // detached.
                    if (alarmInstance.TriggerEvent == "LprRead")
                    {
                        resultItem = await GetLprReadAsync(alarmInstance.TriggerTime, alarmInstance.SourceId);
                    }
                    else if (alarmInstance.TriggerEvent == "LprHit")
                    {
                        resultItem = await GetLprHitAsync(alarmInstance.TriggerTime, alarmInstance.SourceId);
                    }

                    if (resultItem != null)
                    {
                        ProcessReportResult(resultItem);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures from the base call or the report queries are logged and not rethrown,
                // so widget creation continues.
                Logger.LogError(ex, "Error while executing PostSecondaryWidgetCreationAction");
            }
        }

        /// <summary>
        /// Clears the old guid first so a stale id is not kept when no entity can be extracted. The
        /// backing field is assigned directly, so no change notification for AutoVuEntity is raised
        /// here; SetEntityAsync runs after the base call and uses the extracted entity.
        /// </summary>
        public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
        {
            _autoVuEntityGuid = Guid.Empty;
            _autoVuEntity     = await this.ExtractEntityAsync<IEntity>(managedItem);

            await base.SetManagedItem(managedItem, entitiesPrivileges);
            await SetEntityAsync();
        }

        #endregion

        #region Event helpers

        /// <summary>
        /// Queries the report API for the first <see cref="IHit"/> from the given LPR unit
        /// around <paramref name="timeStamp"/> and converts it to a <see cref="PlateResultItem"/>.
        /// Returns <c>null</c> if no result is found.
        /// </summary>
        private async Task<PlateResultItem> GetLprHitAsync(DateTime timeStamp, Guid lprUnit)
        {
            HitReport hitReport = new()
            {
                RetrieveImagesOptions      = "Thumbnail",
                OrderResultByTimestampAscending = true
            };
            // Restricts the query to the single source id taken from the alarm.
            hitReport.Units.Add(lprUnit);

            BaseReport report = hitReport;
            // Passed through a BaseReport variable because the helper takes a ref of the base
            // type; it changes the same object that is sent below.
            AddCommonReportFields(ref report, timeStamp);

            var results = await _reportResultsService.GetReportResults<MobileLprHitReportResult>(hitReport);

            MobileLprHitReportResult hitResult = results;
            // With MaxResultsCount set to 1 and ascending order, this is the earliest hit in the
            // time window, or null when none was found.
            IHit hit = hitResult?.Hits?.FirstOrDefault();

            PlateResultItem item = null;
            if (hit != null)
            {
                try
                {
                    // Ids missing from the lookup leave the name at its default value rather than
                    // throwing.
                    hitResult.EntityLookup.TryGetValue(hit.Read1PatrollerId, out var patrollerName);
                    hitResult.EntityLookup.TryGetValue(hit.Read1UnitId, out var unitName);
                    item = new PlateResultItem(hit, patrollerName, unitName);
                }
                catch (Exception ex)
                {
                    // A parse failure is logged and the method returns null, so the caller shows
                    // nothing.
                    Logger.LogError(ex, "Error while parsing hit report result");
                }
            }

            return item;
        }

        /// <summary>
        /// Queries the report API for the first <see cref="IRead"/> from the given LPR unit
        /// around <paramref name="timeStamp"/> and converts it to a <see cref="PlateResultItem"/>.
        /// Returns <c>null</c> if no result is found.
        /// </summary>
        private async Task<PlateResultItem> GetLprReadAsync(DateTime timeStamp, Guid lprUnit)
        {
            ReadReport readReport = new()
            {
                RetrieveImagesOptions      = "Thumbnail",
                OrderResultByTimestampAscending = true
            };
            readReport.Units.Add(lprUnit);

            BaseReport report = readReport;
            AddCommonReportFields(ref report, timeStamp);

            var results = await _reportResultsService.GetReportResults<MobileLprReadReportResult>(readReport);

            MobileLprReadReportResult readResult = results;
            // Same flow as GetLprHitAsync, but the patroller and unit ids are read straight from
            // the read rather than from its first read.
            IRead read = readResult?.Reads?.FirstOrDefault();

            PlateResultItem item = null;
            if (read != null)
            {
                try
                {
                    readResult.EntityLookup.TryGetValue(read.PatrollerId, out var patrollerName);
                    readResult.EntityLookup.TryGetValue(read.UnitId, out var unitName);
                    item = new PlateResultItem(read, patrollerName, unitName);
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, "Error while parsing read report result");
                }
            }

            return item;
        }

        /// <summary>
        /// Builds a 500 ms window centred on the event time. For example, a trigger at 10.000 s
        /// queries from 9.750 s to 10.250 s. EntityLookup asks for the names that callers resolve
        /// from the result's lookup, and only one result is requested.
        /// </summary>
        private void AddCommonReportFields(ref BaseReport report, DateTime time)
        {
            report.EntityLookup             = true;
            report.MaxResultsCount          = 1;
            report.EnableStreamedResponse   = false;
            report.TimeStart                = time.AddMilliseconds(-250);
            report.TimeEnd                  = time.AddMilliseconds(250);
        }

        private void SubscribeSecurityCenterClient()
        {
            // With no client there is nothing to attach to, and the widget receives no live
            // events.
            if (WorkspaceSecurityCenterClient == null)
                return;

            WorkspaceSecurityCenterClient.EventReceived += OnEventReceived;
        }

        private void UnsubscribeSecurityCenterClient()
        {
            // Removing a handler that was never attached does nothing, so this can be called
            // before subscribing.
            if (WorkspaceSecurityCenterClient != null)
            {
                WorkspaceSecurityCenterClient.EventReceived -= OnEventReceived;
            }
        }

        #endregion

        #region Color / Rule

        /// <summary>
        /// Resolves the rule referenced by a hit and shows its name and color. PlateData is
        /// captured before the await. If another plate replaced it in the meantime, the method
        /// returns before setting the name or the color, so a slow lookup cannot label a newer
        /// plate. A failed lookup is logged at debug level and leaves rule null, which skips the
        /// color step.
        /// </summary>
        private async Task SetLprRuleColorAsync(Guid ruleId)
        {
            IEntity rule = null;

            try
            {
                var plateData = PlateData;
                rule = await WorkspaceSecurityCenterClient.GetEntityAsync<IEntity>(ruleId, ["Color"]);
                if (!ReferenceEquals(plateData, PlateData))
                    return;
                RuleName = rule.Name;
            }
            catch (Exception e)
            {
                Logger.LogDebug(e, "Error while retrieving hotlist {HotlistRuleId}", ruleId);
            }

            if (rule != null)
            {
                try
                {
                    // Try to parse the color
                    if (rule is IHotlistEntity hotlist && !string.IsNullOrEmpty(hotlist.Color))
                        RuleColor = Color.FromArgb(hotlist.Color);
                    // These checks are independent, so if an entity matched more than one type,
                    // the last matching color would win. Color.FromArgb parses a hex color string,
                    // and a malformed value lands in the catch below.
                    if (rule is IOvertimeRuleEntity otRule && !string.IsNullOrEmpty(otRule.Color))
                        RuleColor = Color.FromArgb(otRule.Color);
                    if (rule is IPermitEntity permitRule && !string.IsNullOrEmpty(permitRule.Color))
                        RuleColor = Color.FromArgb(permitRule.Color);
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, "Unable to parse color");
                }
            }
        }

        #endregion

        #region Process events

        /// <summary>
        /// Records the report type on the calling thread, then builds the display data on the main
        /// thread.
        /// </summary>
        private void ProcessEvent(EventBase @event)
        {
            if (@event is LprReadEvent || @event is LprHitEvent)
            {
                _lastEventReportType = @event is LprReadEvent ? PlateReportType.Read : PlateReportType.Hit;
                // Signals any work tied to the previous plate before it is replaced.
                _cancellationSource?.Cancel();

                _threadService.InvokeOnMainThreadAsync(() =>
                {
                    // Cleared first so the previous rule name is not shown next to the new plate
                    // until a lookup completes.
                    RuleName = string.Empty;

                    if (@event is LprReadEvent readEvent)
                    {
                        PlateData = new PlateWidgetData(new PlateRead(readEvent));

                        if (PlateData.ContextImage != null)
                        {
                            // Remove before Add because Dictionary.Add throws on a duplicate key;
                            // this keeps only the newest image per plate.
                            _lastPlateReadImageReferences.Remove(PlateData.Plate);
                            _lastPlateReadImageReferences.Add(PlateData.Plate, PlateData.ContextImage);

                            if (_lastPlateReadImageReferences.Count > 5)
                            {
                                _lastPlateReadImageReferences.Remove(_lastPlateReadImageReferences.First().Key);
                            }
                        }
                    }
                    else if (@event is LprHitEvent hitEvent)
                    {
                        PlateWidgetData data = new(new PlateHit(hitEvent));

                        // A cached image from an earlier read of the same plate replaces the hit's
                        // own image, and the entry is used up so it is only reused once.
                        if (_lastPlateReadImageReferences.TryGetValue(data.Plate, out var cachedImage))
                        {
                            data.ContextImage = cachedImage;
                            _lastPlateReadImageReferences.Remove(data.Plate);
                        }

                        PlateData = data;

                        // Started after PlateData is assigned, because that assignment resets
                        // RuleColor to transparent and would erase a color set earlier.
                        SetLprRuleColorAsync(PlateData.RuleId).FireAndForget();
                    }
                }).OnException(ex => Logger.LogError(ex, "Failed to process event")).FireAndForget();
            }
        }

        /// <summary>
        /// Shows a report result the same way ProcessEvent shows a live event, with three
        /// differences: _lastEventReportType is left unchanged, no rule color lookup is started for
        /// hits, and the image is cached for hits as well as reads.
        /// </summary>
        private void ProcessReportResult(PlateResultItem item)
        {
            if (item == null)
                return;

            _cancellationSource?.Cancel();
            _threadService.InvokeOnMainThreadAsync(() =>
            {
                RuleName = string.Empty;

                if (item.IsHit)
                {
                    PlateData = new PlateWidgetData(new PlateHit(item));
                }
                else
                {
                    PlateData = new PlateWidgetData(new PlateRead(item));
                }

                if (PlateData.ContextImage != null)
                {
                    _lastPlateReadImageReferences.Remove(PlateData.Plate);
                    _lastPlateReadImageReferences.Add(PlateData.Plate, PlateData.ContextImage);

                    // Clean references to free memory
                    if (_lastPlateReadImageReferences.Count > 5)
                    {
                        _lastPlateReadImageReferences.Remove(_lastPlateReadImageReferences.First().Key);
                    }
                }
            }).OnException(ex => Logger.LogError(ex, "Failed to process report result")).FireAndForget();
        }

        #endregion

        #region SetEntityAsync

        private async Task SetEntityAsync()
        {
            // Rebuilt from scratch, so ids from a previous entity never remain in the lists.
            _hitSources.Clear();
            _devices.Clear();

            // The previous source is cancelled and disposed before being replaced.
            if (_cancellationSource != null)
            {
                _cancellationSource.Cancel();
                _cancellationSource.Dispose();
            }

            _cancellationSource = new();

            // Get the list of devices we're interested in
            if (_autoVuEntity is ILprUnitEntity lprUnit)
            {
                try
                {
                    // Added before the device query, so hits from the unit are still accepted if
                    // that query fails.
                    _hitSources.Add(lprUnit.Id);

                    var devices = await lprUnit.GetDevicesAsync();

                    if (devices != null)
                    {
                        foreach (var device in devices)
                        {
                            _devices.Add(device.Id);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError(e, "Unable to retrieve devices for LPR unit {LprUnitName} ({LprUnitId})", lprUnit.Name, lprUnit.Id);
                    // On failure the device list may be empty or partly filled. With no devices,
                    // reads are matched against the unit id instead.
                    _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_REFRESH_PAGE", false));
                }
            }
            else if (_autoVuEntity is IPatrollerEntity patroller)
            {
                // This branch has no try/catch, so a failure while loading units or devices
                // propagates out of SetManagedItem.
                var units = await patroller.GetUnitsAsync();

                if (units != null)
                {
                    foreach (var unit in units.OfType<ILprUnitEntity>())
                    {
                        var devices = await unit.GetDevicesAsync();

                        if (devices != null)
                        {
                            foreach (var device in devices)
                            {
                                _devices.Add(device.Id);
                            }
                        }
                    }
                }

                // Hits are matched on the patroller id, while reads are matched on the devices of
                // all its LPR units.
                _hitSources.Add(patroller.Id);
            }

            // Subscribe to its events
            string header = String.Empty;
            // An entity of any other type still gets a filter, but with empty source lists
            // OnEventReceived accepts neither reads nor hits.
            if (_autoVuEntity != null)
            {
                _autoVuEntityGuid = _autoVuEntity.Id;
                header = _autoVuEntity.Name;

                EventFilter eventFilter = new();

                // We need the events for patroller, the LPR unit and its devices because hits are triggered from LPR units
                eventFilter.Entities.Add(_autoVuEntityGuid);
                _hitSources.ForEach(x => { eventFilter.Entities.Add(x); });
                _devices.ForEach(x => { eventFilter.Entities.Add(x); });

                eventFilter.EventTypes.Add("LprHit");
                eventFilter.EventTypes.Add("LprRead");

                // The old filter is removed before the new one is added, so no more than one
                // filter from this widget stays registered.
                if (_registeredFilter != Guid.Empty)
                {
                    await WorkspaceSecurityCenterClient.RemoveFilter(_registeredFilter);
                }

                _registeredFilter = await WorkspaceSecurityCenterClient.AddFilter(eventFilter);

                // Detaching before attaching keeps the handler attached exactly once, even when
                // SetManagedItem is called again.
                UnsubscribeSecurityCenterClient();
                SubscribeSecurityCenterClient();
                Logger.LogDebug("Listening to events from LPR unit {LprUnitName} ({LprUnitId})", _autoVuEntity.Name, _autoVuEntity.Id);
            }
            else
            {
                // With no entity, the filter is removed and the guid reset, so Destroy does not
                // try to remove it again.
                if (_registeredFilter != Guid.Empty)
                {
                    await WorkspaceSecurityCenterClient.RemoveFilter(_registeredFilter);
                    _registeredFilter = Guid.Empty;
                }

                UnsubscribeSecurityCenterClient();
                Logger.LogDebug("Stopped listening to LPR unit events");
            }

            // Ends up as the entity name, or empty when no entity was resolved.
            Header = header;
        }

        #endregion

        #region Command validation and execution

        private void OnPlateDataChanged()
        {
            RuleColor = Colors.Transparent;
        }

        private bool OnCommandTappedCanExecute()
        {
            return PlateData != null;
        }

        /// <summary>
        /// As an async void command handler, it catches its own exceptions, since nothing awaits
        /// it. If no live event has arrived yet, the report type is the enum's default value, and
        /// HitsOnly is true only for hits.
        /// </summary>
        private async void OnCommandLatestEventsExecute()
        {
            try
            {
                await _navigationService.NavigateAsync(Pages.Pages.PlateReport.Id, new PlateReportParameters
                {
                    Units = [_autoVuEntityGuid],
                    ReportType = _lastEventReportType,
                    HitsOnly = _lastEventReportType == PlateReportType.Hit,
                });
            }
            catch (Exception e)
            {
                Logger.LogError(e, "An error has occurred while opening plate report");
                _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_OPEN_PAGE", false));
            }
        }

        /// <summary>
        /// CanExecute guarantees PlateData is not null here. Each PlateWidgetData constructor sets
        /// exactly one of PlateRead or PlateHit, so exactly one branch applies.
        /// </summary>
        private async void OnCommandTappedExecute()
        {
            try
            {
                if (PlateData.PlateRead != null)
                {
                    ReadDetailsParameters parameters = new() { Read = PlateData.PlateRead };
                    await _navigationService.NavigateAsync(Pages.Pages.ReadDetails.Id, parameters);
                }
                else
                {
                    HitDetailsParameters parameters = new() { Hit = PlateData.PlateHit };
                    await _navigationService.NavigateAsync(Pages.Pages.HitDetails.Id, parameters);
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "An error has occurred while opening plate details");
                _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_OPEN_PAGE", false));
            }
        }

        #endregion

        #region SC client

        private void OnEventReceived(object sender, EventReceivedArgs e)
        {
            EventBase @event = e.Event;

            if (@event is LprReadEvent lprReadEvent)
            {
                // Works on a copy, so the fallback assignment below never changes _devices.
                // Example: a patroller with no LPR units has no device ids, so its reads are
                // matched against the patroller id.
                var deviceIds = new List<Guid>(_devices);
                if (deviceIds.Count == 0)
                    deviceIds = new List<Guid>(_hitSources);

                // Reads that carry neither a context nor a plate thumbnail are dropped, so the
                // widget always has an image to show.
                if (deviceIds.Contains(@event.SourceEntity) &&
                    (lprReadEvent.ContextThumbnailImage != null || lprReadEvent.LprThumbnailImage != null))
                {
                    ProcessEvent(@event);
                }
            }

            if (@event is LprHitEvent)
            {
                // Hits are checked only against the selected unit or patroller, not against device
                // ids.
                if (_hitSources.Contains(@event.SourceEntity))
                    ProcessEvent(@event);
            }
        }

        #endregion

        #region IDisposable

        protected override void Destroy(bool destroying)
        {
            if (destroying)
            {
                // The handler is detached first, so no event arrives during teardown.
                UnsubscribeSecurityCenterClient();

                if (_registeredFilter != Guid.Empty)
                {
                    // The removal is started without awaiting it, and a failure is only logged.
                    WorkspaceSecurityCenterClient
                        .RemoveFilter(_registeredFilter)
                        .OnException(ex => Logger.LogError(ex, "Error while unsusbcribing Lpr entities"));
                }
            }

            base.Destroy(destroying);
        }

        #endregion

        /// <summary>
        /// A bindable snapshot of one plate, built from either a read or a hit; the constructor
        /// that was used decides which of PlateRead and PlateHit is set.
        /// </summary>
        public class PlateWidgetData : Bindable
        {
            public Guid Id
            {
                // Falls back to PlateRead only when PlateHit is null; since each constructor sets
                // one of them, one is always present.
                get => PlateHit != null ? PlateHit.Id : PlateRead.Id;
            }

            public string Plate
            {
                get => _plate;
                set => SetProperty(ref _plate, value);
            }

            public string PlateState
            {
                get => _plateState;
                set => SetProperty(ref _plateState, value);
            }

            public ImageSource ContextImage
            {
                get => _contextImage;
                set => SetProperty(ref _contextImage, value);
            }

            public DateTime Timestamp
            {
                get => _timestamp;
                set => SetProperty(ref _timestamp, value);
            }

            public Guid RuleId
            {
                get
                {
                    return _ruleId;
                }
                set
                {
                    SetProperty(ref _ruleId, value);
                }
            }

            internal PlateRead PlateRead { get; }

            internal PlateHit PlateHit { get; }

            private string _plate;
            private string _plateState;
            private ImageSource _contextImage;
            private DateTime _timestamp;
            private Guid _ruleId;

            /// <summary>
            /// RuleId stays Guid.Empty for a read, since a read carries no rule.
            /// </summary>
            public PlateWidgetData(PlateRead read)
            {
                Plate        = read.Plate;
                PlateState   = read.PlateState;
                ContextImage = read.ContextImage;
                Timestamp    = read.Timestamp;
                PlateRead    = read;
            }

            /// <summary>
            /// Plate fields come from Read1 when present, otherwise from Read2. When both are null
            /// they stay null, and only the timestamp and rule id are set.
            /// </summary>
            public PlateWidgetData(PlateHit hit)
            {
                if (hit.Read1 != null)
                {
                    Plate       = hit.Read1.Plate;
                    PlateState  = hit.Read1.PlateState;
                    ContextImage = hit.Read1.ContextImage;
                }
                else if (hit.Read2 != null)
                {
                    Plate       = hit.Read2.Plate;
                    PlateState  = hit.Read2.PlateState;
                    ContextImage = hit.Read2.ContextImage;
                }

                Timestamp = hit.Timestamp;
                RuleId    = hit.RuleId;
                PlateHit = hit;
            }
        }
    }
}
