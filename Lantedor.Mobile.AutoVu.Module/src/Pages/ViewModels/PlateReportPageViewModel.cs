/*
 * Runs a license-plate hit or read report for this page and exposes the mapped results, their
 * count and the list/grid mode for binding. On initialization, saved plate and time filters are
 * copied from session data into two long-lived filter objects. The filter command replaces them
 * with the filter page's result and saves them back. Forward navigation and filter changes set
 * IsRefreshing. RefreshCommand runs RefreshAsync, which picks the hit or read query, lets
 * FillReport add the shared time window and limit, fetches through the report results service,
 * then sorts, caps and publishes the items. Tapping an item opens its hit or read details page.
 */
using System.Collections;

using Lantedor.Mobile.AutoVu.Common;
using Lantedor.Mobile.AutoVu.Data;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Reports;
using Lantedor.Workspace;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Data;
using Lantedor.Workspace.Reports;
using Lantedor.Workspace.Services;

using Microsoft.Extensions.Logging;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.AutoVu.Pages.ViewModels;

/// <summary>
/// View model for lpr report page.
/// </summary>
[PrivilegeUsage("{9BF029F4-5402-45BE-B283-9FC5CD5DA7CB}")]
public sealed class PlateReportPageViewModel : PageViewModelBase
{
    /// <summary>
    /// Session data id for the plate filter.
    /// </summary>
    public Guid PlateFilterId => Guid.Parse("B6AADD2C-B987-4587-996E-80519D74D950");

    /// <summary>
    /// Session data id for time filter.
    /// </summary>
    public Guid TimeFilterId => Guid.Parse("E21DE03C-34FF-4E5D-B2DE-88FEEF1A6749");

    /// <summary>
    /// Number of items displayed in report result view.
    /// </summary>
    private const int ItemsPerRow = 2;

    /// <summary>
    /// Both filter objects live as long as the view model and are only updated in place through
    /// Copy, so the instances handed to the filter page are the same ones the report queries read.
    /// </summary>
    private readonly PlateFilter _plateReportFilter = new();
    private readonly TimeFilter _timeFilter = new();
    private readonly ObservableRangeCollection<PlateResultItem> _results = new();
    private readonly IToastMessageService _toastService;
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    private readonly ISessionData _sessionData;
    private readonly ILogger _logger;
    private readonly IReportResultsService _reportResultsService;
    /// <summary>
    /// Cap on items kept per report. It starts at the advanced setting's default and is replaced by
    /// the role's value when TryGetValue finds one. FillReport asks the server for one item more
    /// than this.
    /// </summary>
    private readonly int _maxReportResultsCount;

    private bool _isListMode = true;
    private int _resultsCount;
    private bool _tooManyResults;
    private bool _isRefreshing;

    /// <summary>
    /// Gets or sets a value indicating whether the list is displaying list or grid mode.
    /// </summary>
    public bool IsListMode
    {
        get => _isListMode;
        set => SetProperty(ref _isListMode, value);
    }

    /// <summary>
    /// Gets the command to refresh results.
    /// </summary>
    public IAsyncCommand RefreshCommand { get; }

    /// <summary>
    /// Gets the command to switch list view and grid view.
    /// </summary>
    public IActionCommand SwitchModeCommand { get; }

    /// <summary>
    /// Gets the command to open filter page.
    /// </summary>
    public IAsyncCommand FilterCommand { get; }

    /// <summary>
    /// Gets the command to execute when item is tapped.
    /// </summary>
    public IAsyncCommand<PlateResultItem> TappedCommand { get; }

    /// <summary>
    /// Gets the results of the report.
    /// </summary>
    public IList Results => _results;

    /// <summary>
    /// Gets the number of results in report.
    /// </summary>
    public int ResultsCount
    {
        get => _resultsCount;
        // Every change to the count recomputes TooManyResults. Both fetch methods already keep at
        // most the cap, so the flag turns on when exactly the cap is reached. For example, with a
        // cap of 100, a server answer of 101 hits is trimmed to 100, and 100 >= 100 sets
        // TooManyResults to true.
        private set => SetProperty(ref _resultsCount, value, () => TooManyResults = _resultsCount >= _maxReportResultsCount);
    }

    /// <summary>
    /// Gets a value indicating whether too many results message should be shown.
    /// </summary>
    public bool TooManyResults
    {
        get => _tooManyResults;
        private set => SetProperty(ref _tooManyResults, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether it is currently refreshing.
    /// </summary>
    public bool IsRefreshing
    {
        get => _isRefreshing;
        set => SetProperty(ref _isRefreshing, value);
    }

    /// <inheritdoc />
    public PlateReportPageViewModel(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
                                    INavigationService navigationService,
                                    IToastMessageService toastService,
                                    ISessionData sessionData,
                                    IRoleAdvancedSettingsService roleAdvancedSettingsService,
                                    ILogger<PlateReportPageViewModel> logger,
                                    ICommandBuilder commandBuilder,
                                    IReportResultsService reportResultsService) : base(navigationService, commandBuilder)
    {
        _sessionData = sessionData;
        _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
        _toastService = toastService;
        _logger = logger;
        _reportResultsService = reportResultsService;

        // The post-execution action clears IsRefreshing once RefreshAsync has finished, ending the
        // refresh started by forward navigation or a filter change.
        RefreshCommand = commandBuilder
            .WithPostExecutionAction(() => IsRefreshing = false)
            .Build(async () => await RefreshAsync());

        SwitchModeCommand = commandBuilder
            .Build(() => IsListMode = !IsListMode);

        // RefreshAsync clears IsBusy in its finally block, which re-enables this command.
        FilterCommand = commandBuilder
            // Only observe IsBusy to disable the command when the page is busy.
            .ThatObservesProperty(() => IsBusy)
            .Build(async () => await OnFilterCommandExecuteAsync(), () => !IsBusy);

        // The can-execute check rejects null items, and the execute method tests for null again
        // before navigating.
        TappedCommand = commandBuilder.Build<PlateResultItem>(OnCommandTappedExecuteAsync, OnCommandTappedCanExecute);

        _maxReportResultsCount = AdvancedSettingDefinitions.MaxNumberReportResults.DefaultValue;

        // A role-specific setting overrides the default only when TryGetValue succeeds; otherwise
        // the default stays.
        if (roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.MaxNumberReportResults.Name, out int maxReportResultsCount))
        {
            _maxReportResultsCount = maxReportResultsCount;
        }
    }

    private async Task RefreshAsync()
    {
        // When not logged on, the method returns without touching the current results or
        // ResultsCount.
        if (_workspaceSecurityCenterClient.IsLoggedOn == false)
        {
            return;
        }

        try
        {
            // Only PlateReportType.Hit runs the hit query; every other report type runs the read
            // query.
            Task<IEnumerable<PlateResultItem>> resultsTask = _plateReportFilter.PlateReportType == PlateReportType.Hit ? FetchHitReportResults() : FetchReadReportResults();

            // The list is materialized once, so the count and the sort below do not run the query
            // twice.
            List<PlateResultItem> items = (await resultsTask).ToList();
            IEnumerable<PlateResultItem> orderedItems = items.OrderByDescending(item => item.Timestamp).Take(_maxReportResultsCount);

            _results.ReplaceRange(orderedItems);
            ResultsCount = items.Count;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error occured while querying");
            // On any failure the list is emptied and the count set to 0, which also recomputes
            // TooManyResults.
            _results.Clear();
            ResultsCount = 0;
        }
        finally
        {
            // IsBusy is cleared whatever the outcome, including after an exception.
            IsBusy = false;
        }
    }

    /// <summary>
    /// Applies the settings that hit and read reports share, after each fetch method has set its
    /// own filters. With a cap of 100, MaxResultsCount becomes 101. The time window comes from the
    /// current time filter.
    /// </summary>
    private void FillReport(BaseReport report)
    {
        report.EntityLookup = true;
        report.SortOrder = "Descending";
        report.MaxResultsCount = _maxReportResultsCount + 1;
        report.EnableStreamedResponse = false;
        report.TimeStart = _timeFilter.ComputeStartDate();
        report.TimeEnd = _timeFilter.ComputeEndDate();
    }

    private async Task<IEnumerable<PlateResultItem>> FetchHitReportResults()
    {
        HitReport hitsReport = new()
        {
            RetrieveImagesOptions = "Thumbnail",
            OrderResultByTimestampAscending = true
        };

        // A null unit selection falls back to the system configuration id. A non-null but empty
        // list adds no units and does not fall back.
        if (_plateReportFilter.SelectedLprUnits is not null)
        {
            hitsReport.Units.AddRange(_plateReportFilter.SelectedLprUnits);
        }
        else
        {
            // User did not select any LPR, get all LPR-enabled units.
            hitsReport.Units.Add(Guids.SystemConfiguration);
        }

        // Rules and hit types are only added when the list is non-null and non-empty; otherwise
        // the report's own collections stay as they are.
        if (_plateReportFilter.HitRules is not null && _plateReportFilter.HitRules.Count is not 0)
        {
            hitsReport.HitRules.AddRange(_plateReportFilter.HitRules);
        }

        if (_plateReportFilter.HitTypes is not null && _plateReportFilter.HitTypes.Count is not 0)
        {
            // Hit types are sent as their ToString names.
            hitsReport.HitTypes.AddRange(_plateReportFilter.HitTypes.Select(t => t.ToString()));
        }

        string plates = _plateReportFilter.QueriedPlate;
        if (string.IsNullOrEmpty(plates) == false)
        {
            // Parse all the comma-separated plates.
            string[] tokens = plates.Split([';', ',']);
            foreach (string token in tokens)
            {
                if (string.IsNullOrEmpty(token) == false)
                {
                    hitsReport.Plates.Add(token);
                }
            }

            // Partial matching is enabled only when no token contains '*'. For example, "ABC" sets
            // it to true and "AB*" sets it to false.
            hitsReport.PartialMatchPlates = plates.Contains('*') == false;
        }

        FillReport(hitsReport);

        List<PlateResultItem> items = [];

        // A null result yields an empty list, which RefreshAsync shows as zero results.
        MobileLprHitReportResult? result = await _reportResultsService.GetReportResults<MobileLprHitReportResult>(hitsReport);
        if (result is null)
        {
            return items;
        }

        // Each distinct rule id is looked up once. Entities that come back null are skipped below,
        // so their hits get no rule name or color.
        IEnumerable<Guid> allRuleIds = result.Hits.Select(hit => hit.LprRuleId).Distinct();
        List<IEntity?> ruleColors = await _workspaceSecurityCenterClient.GetEntitiesAsync<IEntity>(allRuleIds, ["Color"]);

        Dictionary<Guid, (string, Color)> ruleNameAndColorDictionary = [];
        foreach (IEntity? ruleEntity in ruleColors.Where(entity => entity is not null).Cast<IEntity>())
        {
            string ruleName = ruleEntity.Name;
            // Only hotlist entities carry a color, converted with Color.FromArgb; other rule
            // entities get a null color.
            Color? color = (ruleEntity as IHotlistEntity)is IHotlistEntity hotlist ? Color.FromArgb(hotlist.Color) : null;
            // TryAdd keeps the first entry for a rule id and ignores any duplicates.
            _ = ruleNameAndColorDictionary.TryAdd(ruleEntity.Id, (ruleName, color));
        }

        List<Guid> rules = [];
        // Hits are sorted newest first and capped before mapping. Each hit has its own try block,
        // so a hit that fails to map is logged and dropped without losing the rest.
        foreach (IHit hit in result.Hits.OrderByDescending(x => x.Timestamp).Take(_maxReportResultsCount))
        {
            try
            {
                // TryGetValue leaves the name null when an id is missing from the lookup, so the
                // item is still built with a null patroller or unit name.
                _ = result.EntityLookup.TryGetValue(hit.Read1PatrollerId, out string? patrollerName);
                _ = result.EntityLookup.TryGetValue(hit.Read1UnitId, out string? unitName);

                string? ruleName = null;
                Color? ruleColor = null;
                // A hit whose rule was not returned keeps a null rule name and color.
                if (ruleNameAndColorDictionary.TryGetValue(hit.LprRuleId, out (string, Color) ruleNameAndColor))
                {
                    ruleName = ruleNameAndColor.Item1;
                    ruleColor = ruleNameAndColor.Item2;
                }

                PlateResultItem item = new(hit, patrollerName, unitName)
                {
                    RuleName = ruleName,
                    RuleColor = ruleColor
                };

                items.Add(item);
                if (rules.Contains(item.RuleId) is false)
                {
                    rules.Add(item.RuleId);
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while parsing hit report result");
            }
        }

        return items;
    }

    /// <summary>
    /// Builds the read report with the same unit and plate handling as the hit report. Reads have
    /// no rule or hit-type filters and need no rule entity lookup.
    /// </summary>
    private async Task<IEnumerable<PlateResultItem>> FetchReadReportResults()
    {
        ReadReport readsReport = new()
        {
            RetrieveImagesOptions = "Thumbnail",
            OrderResultByTimestampAscending = true
        };

        if (_plateReportFilter.SelectedLprUnits is not null)
        {
            readsReport.Units.AddRange(_plateReportFilter.SelectedLprUnits);
        }
        else
        {
            // User did not select any LPR, get all LPR-enabled units.
            readsReport.Units.Add(Guids.SystemConfiguration);
        }

        string plates = _plateReportFilter.QueriedPlate;
        if (string.IsNullOrEmpty(plates) == false)
        {
            // Parse all the comma-separated plates.
            string[] tokens = plates.Split([';', ',']);
            foreach (string token in tokens)
            {
                if (string.IsNullOrEmpty(token) == false)
                {
                    readsReport.Plates.Add(token);
                }
            }

            readsReport.PartialMatchPlates = plates.Contains('*') == false;
        }

        FillReport(readsReport);

        List<PlateResultItem> items = [];

        MobileLprReadReportResult? result = await _reportResultsService.GetReportResults<MobileLprReadReportResult>(readsReport);
        if (result is null)
        {
            return items;
        }

        // Reads are sorted newest first and capped; a read that fails to map is logged and
        // skipped.
        foreach (IRead read in result.Reads.OrderByDescending(x => x.Timestamp).Take(_maxReportResultsCount))
        {
            try
            {
                _ = result.EntityLookup.TryGetValue(read.PatrollerId, out string? patrollerName);
                _ = result.EntityLookup.TryGetValue(read.UnitId, out string? unitName);

                PlateResultItem item = new(read, patrollerName, unitName);

                items.Add(item);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while parsing read report result");
            }
        }

        return items;
    }

    /// <inheritdoc />
    public override Task InitializeAsync(NavigationParameters parameters)
    {
        // Loads the saved filters, or new defaults when nothing is stored, and copies them into
        // the existing instances because the fields are readonly.
        _plateReportFilter.Copy(_sessionData.Load(PlateFilterId, new PlateFilter()));
        _timeFilter.Copy(_sessionData.Load(TimeFilterId, new TimeFilter()));

        return base.InitializeAsync(parameters);
    }

    /// <inheritdoc />
    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);

        // Returning from a details page keeps the current list; only forward navigation starts a
        // new query.
        if (parameters.IsNavigatingBack is false)
        {
            // Triggering a refresh.
            IsRefreshing = true;
        }
    }

    private async Task OnFilterCommandExecuteAsync()
    {
        // The filter page receives the live filter instances, and this method reads its choices
        // back from the navigation result.
        PlateReportFilterParameters filterSelectionParameters = new(_plateReportFilter, _timeFilter);
        bool needsRefresh = false;

        try
        {
            INavigationResult<PlateReportFilterResults> navigationResult = await NavigationService
                                                                                .NavigateAsyncWithResult<PlateReportFilterResults>(
                                                                                    Pages.PlateReportFilter.Id, filterSelectionParameters);

            PlateReportFilterResults filterResult = navigationResult.Result;
            // Each filter is compared and saved on its own, so changing only the time range
            // re-queries and saves just the time filter. The saved copies are what InitializeAsync
            // restores on a later visit.
            if (_plateReportFilter.Equals(filterResult.PlateFilters) is false)
            {
                _plateReportFilter.Copy(filterResult.PlateFilters);
                _sessionData.Save(PlateFilterId, _plateReportFilter);
                needsRefresh = true;
            }

            if (_timeFilter.Equals(filterResult.TimeFilter) is false)
            {
                _timeFilter.Copy(filterResult.TimeFilter);
                _sessionData.Save(TimeFilterId, _timeFilter);
                needsRefresh = true;
            }
        }
        catch (Exception e)
        {
            // A failure shows a short error toast. needsRefresh stays true if a filter was already
            // copied before the failure, so that change is still applied.
            _logger.LogError(e, "An error has occurred while opening filter");
            _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_OPEN_PAGE"));
        }

        // Setting IsRefreshing starts the refresh, the same way forward navigation does.
        if (needsRefresh)
        {
            IsRefreshing = true;
        }
    }

    private bool OnCommandTappedCanExecute(PlateResultItem? item)
    {
        return item is not null;
    }

    private async Task OnCommandTappedExecuteAsync(PlateResultItem? item)
    {
        try
        {
            if (item is not null)
            {
                // The item stays marked as selected while its details page is being opened and is
                // unmarked once the navigation call returns.
                item.IsSelected = true;

                // IsHit decides the target: hits open the hit details page and reads open the read
                // details page, each wrapped in its own parameter type.
                if (item.IsHit)
                {
                    PlateHit plateHit = new(item);

                    HitDetailsParameters parameters = new() { Hit = plateHit };
                    await NavigationService.NavigateAsync(Pages.HitDetails.Id, parameters);
                }
                else
                {
                    PlateRead plateRead = new(item);

                    ReadDetailsParameters parameters = new() { Read = plateRead };
                    await NavigationService.NavigateAsync(Pages.ReadDetails.Id, parameters);
                }

                item.IsSelected = false;
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while opening plate details");
            _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_OPEN_PAGE"));
        }
    }
}
