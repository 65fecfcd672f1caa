/*
 * Drives the map search page. Typing or switching the search mode starts a search, which runs on
 * the main thread, cancels the one in progress, clears the lists and queries every injected
 * IMapSearcher in parallel. Each hit becomes a SearchResult, with a distance when both the device
 * and the hit have a location, and searcher errors go into Errors. In Name mode, results linked to
 * entities then get their Details set to a parent area path; the paths are fetched in one batched
 * transaction and kept in _parentsCache, which is emptied each time the page is navigated to or
 * from. Choosing a result clears the map selection if it differs, clears the search pin, runs the
 * result's tap command and navigates back.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Client;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Maps;
using Debouncer = Lantedor.Mobile.Core.Helpers.Debouncer;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Maps.Pages.ViewModels;
public class SearchPageViewModel : PageViewModelBase
{
    #region private fields

    private readonly IMapService _mapService;
    private readonly IDeviceLocation _deviceLocation;
    private readonly IDeviceInfoService _deviceInfoService;
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;
    private readonly ILogger _logger;
    private readonly IThreadService _threadService;
    /// <summary>
    /// Source for the search in progress; each new search cancels and replaces it, and Destroy
    /// cancels the last one.
    /// </summary>
    private CancellationTokenSource? _cancellationToken;
    private readonly IEntityCacheTask _entityCache;
    /// <summary>
    /// Parent area chains by entity id, filled by ShowEntitiesLocation so later searches on the
    /// same visit skip refetching them.
    /// </summary>
    private readonly Dictionary<Guid, List<IEntityNode>> _parentsCache = new();

    /// <summary>
    /// Runs UpdateSearchResultsOnMainThread after typing; each search cancels it so a pending
    /// trigger does not start a second search.
    /// </summary>
    private readonly Debouncer _debounceSearch;
    /// <summary>
    /// Snapshot of the injected searchers, all queried on every search.
    /// </summary>
    private readonly ReadOnlyCollection<IMapSearcher> _mapSearchers;

    /// <summary>
    /// Copied into every MapSearcherContext; set once in InitializeAsync.
    /// </summary>
    private bool _geoLocationEnabled;
    private string _searchString;
    private SearchMode _selectedSearchMode;
    private bool _isRefreshing;

    #endregion
    #region public Properties

    public ObservableCollection<string> Errors { get; } = new();

    public bool GeoLocationEnabled
    {
        get => _geoLocationEnabled;
        set => SetProperty(ref _geoLocationEnabled, value);
    }

    public string SearchString
    {
        get => _searchString;
        // Trigger runs even when SetProperty finds the value unchanged, so reassigning the same
        // text still schedules a search.
        set
        {
            SetProperty(ref _searchString, value);
            _debounceSearch.Trigger();
        }
    }

    public bool EntitiesSelected
    {
        get => SelectedSearchMode == SearchMode.Name;
        // Setting false is ignored, so the pair acts like radio buttons and a mode is always
        // selected.
        set
        {
            if(value)
            {
                SelectedSearchMode = SearchMode.Name;
            }
        }
    }

    public bool LocationSelected
    {
        get => SelectedSearchMode == SearchMode.Location;
        set
        {
            if(value)
            {
                SelectedSearchMode = SearchMode.Location;
            }
        }
    }

    public SearchMode SelectedSearchMode
    {
        get => _selectedSearchMode;
        // SearchModeChanged refreshes both bool views and reruns the search.
        set => SetProperty(ref _selectedSearchMode, value, SearchModeChanged);
    }

    public bool IsRefreshing
    {
        get => _isRefreshing;
        set => SetProperty(ref _isRefreshing, value);
    }

    public IActionCommand CancelCommand { get; }

    public IActionCommand<SearchResult> SelectResultCommand { get; }

    public ObservableCollection<SearchResult> SearchResults { get; } = new();

    #endregion
    #region Constructor

    public SearchPageViewModel(
        INavigationService navigationService,
        IMapService mapService,
        IDeviceLocation deviceLocation,
        IDeviceInfoService deviceInfoService,
        IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
        IRoleAdvancedSettingsService roleAdvancedSettingsService,
        IEnumerable<IMapSearcher> mapSearchers,
        ILogger<SearchPageViewModel> logger,
        ICommandBuilder commandBuilder,
        IThreadService threadService) : base(
        navigationService,
        commandBuilder)
    {
        _mapService = mapService;
        _deviceLocation = deviceLocation;
        _deviceInfoService = deviceInfoService;
        _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
        _roleAdvancedSettingsService = roleAdvancedSettingsService;
        _logger = logger;
        _threadService = threadService;
        // Set on the field, not the property, so construction does not trigger a debounced search.
        _searchString = string.Empty;
        _debounceSearch = new Debouncer(true, UpdateSearchResultsOnMainThread, 1000, 4000);
        _mapSearchers = new ReadOnlyCollection<IMapSearcher>(mapSearchers.ToList());
        // Entity source for ShowEntitiesLocation, disposed in Destroy.
        _entityCache = _workspaceSecurityCenterClient.BuildEntityMonitor(1000, 10000, null);

        CancelCommand = CreateCommand(OnCancelCommandExecute);
        SelectResultCommand = CreateCommand<SearchResult>(OnSelectResultCommand);

        // After a location search the last pin's title is restored as the query in Location mode;
        // fields are set directly so the first search waits for InitializeAsync.
        var lastSearchPin = _mapService.GetLastSearchPin();
        if(lastSearchPin != null)
        {
            _selectedSearchMode = SearchMode.Location;
            _searchString = lastSearchPin.Title;
        }

        // The page shows as refreshing until the first search clears the flag in its finally
        // block.
        IsRefreshing = true;
    }

    #endregion
    #region Component lifecycle

    protected override void Destroy(bool destroying)
    {
        base.Destroy(destroying);

        // Cancelling after disposal stops a search still awaiting its searchers from adding
        // results.
        _debounceSearch.Dispose();
        _entityCache.Dispose();
        _cancellationToken?.Cancel();
    }

    [SuppressMessage(
        "Usage",
        "VSTHRD110:Observe result of async calls",
        Justification = "Future Initialize call")]
    [SuppressMessage(
        "Minor Code Smell",
        "S3168:\"async\" methods should not return \"void\"",
        Justification = "Workspace lifecycle")]
    public override async Task InitializeAsync(NavigationParameters? parameters)
    {
        await base.InitializeAsync(parameters);

        // On iOS, geolocation needs both the map flag and a Google key state of "Set"; a client
        // that is not a MobileClient, or a failing call, leaves it off. Example: a geolocalised
        // map whose key state is "Unset" gives false. Other platforms use only the flag.
        var isGeoLocalisedMap = false;
        var googleApiKeySet = false;
        if(parameters is SearchParameters pageParameters)
        {
            isGeoLocalisedMap = pageParameters.IsGeolocalised;
        }

        if(_deviceInfoService.DeviceOS == DeviceOS.iOS)
        {
            if(_workspaceSecurityCenterClient is MobileClient mobileClient)
            {
                try
                {
                    var state = await mobileClient.GetGoogleApiKeyStateAsync();
                    if(state == "Set")
                    {
                        googleApiKeySet = true;
                    }
                }
                catch(Exception ex)
                {
                    _logger.LogError(exception: ex, "Geo location search disabled, unable to get the state of the google key");
                }
            }

            GeoLocationEnabled = isGeoLocalisedMap && googleApiKeySet;
        }
        else
        {
            GeoLocationEnabled = isGeoLocalisedMap;
        }

        // First search, using the restored pin title or the empty string.
        UpdateSearchResultsOnMainThread();
    }

    public override async Task OnNavigatedTo(NavigationParameters? parameters)
    {
        // Emptied on each visit so parent names are fetched again.
        _parentsCache.Clear();

        await base.OnNavigatedTo(parameters);
    }

    public override async Task OnNavigatedFrom()
    {
        _parentsCache.Clear();

        await base.OnNavigatedFrom();
    }

    #endregion
    #region Private methods

    private void SearchModeChanged()
    {
        RaisePropertyChanged(nameof(EntitiesSelected));
        RaisePropertyChanged(nameof(LocationSelected));

        UpdateSearchResultsOnMainThread();
    }

    /// <summary>
    /// Results is null when the searcher returned nothing or threw; Error holds its message only
    /// when it reported failure with one.
    /// </summary>
    private record MapSearcherResultsWithError(List<SearchResult>? Results, string? Error);

    [SuppressMessage(
        "Usage",
        "VSTHRD110:Observe result of async calls",
        Justification = "FireAndForget")]
    private void UpdateSearchResultsOnMainThread() =>
        _threadService.InvokeOnMainThreadAsync(UpdateSearchResultsAsync)
                      .OnException(exception => _logger.LogError(exception, "Error while updating search results"))
                      .FireAndForget();

    private async Task UpdateSearchResultsAsync()
    {
        // Stops a pending debounced trigger so this search is not repeated right after it starts.
        _debounceSearch.Cancel();
        _cancellationToken?.Cancel();
        // The token is created before the location and map id awaits, so a search started
        // meanwhile cancels this one.
        var cancellationTokenSource = new CancellationTokenSource();
        _cancellationToken = cancellationTokenSource;

        try
        {
            IsRefreshing = true;
            // Cleared before the awaits so stale results vanish while the new search runs.
            SearchResults.Clear();
            Errors.Clear();
            var searchType = MapSearchType.Location;
            if(SelectedSearchMode == SearchMode.Name)
            {
                searchType = MapSearchType.Name;
            }

            // Cancellation is only checked inside the searchers, so these awaits complete even if
            // a newer search has started.
            var currentLocation = await _deviceLocation.GetGeoCoordinateAsync();
            var mapId = await _mapService.GetMapIdAsync();
            var viewArea = _mapService.GetViewArea();

            var context = new MapSearcherContext(
                _searchString,
                searchType,
                mapId,
                currentLocation,
                viewArea,
                50,
                GeoLocationEnabled);

            await SearchWithContextAsync(context, cancellationTokenSource.Token);
        }
        catch(Exception ex) when(ex is not OperationCanceledException)
        {
            _logger.LogError(ex, "Error occurred while searching map");
        }
        finally
        {
            IsRefreshing = false;
        }
    }

    private async Task SearchWithContextAsync(
        MapSearcherContext context,
        CancellationToken cancelToken)
    {
        // Every searcher runs at once; SearchAsync catches its own failures, so one broken
        // searcher does not fail the rest, and WhenAll keeps searcher order.
        var results = await Task.WhenAll(
            _mapSearchers.Select(searcher => SearchAsync(searcher, context, cancelToken)));

        var searchResults = results
                            .Where(searchResult => searchResult.Results != null)
                            .SelectMany(searchResult => searchResult.Results!);

        var errors = results
                     .Select(searchResult => searchResult.Error)
                     .Where(error => error != null);

        // Errors are published before results, both in searcher order.
        foreach(var error in errors)
        {
            Errors.Add(error!);
        }

        foreach(var searchResult in searchResults)
        {
            SearchResults.Add(searchResult);
        }

        await ShowEntitiesLocation(cancelToken).ConfigureAwait(false);
    }

    private async Task<MapSearcherResultsWithError> SearchAsync(
        IMapSearcher mapSearcher,
        MapSearcherContext? context,
        CancellationToken cancelToken)
    {
        string? errorMessage = null;
        try
        {
            var result = await mapSearcher.SearchAsync(context, cancelToken);
            // Drops a superseded search's output even if the searcher ignored the token.
            cancelToken.ThrowIfCancellationRequested();

            if(result == null)
            {
                return new MapSearcherResultsWithError(null, errorMessage);
            }

            // A failed result keeps its message but its Results are still shown.
            if(!result.Success && !string.IsNullOrEmpty(result.ErrorMessage))
            {
                errorMessage = result.ErrorMessage;
            }

            var searchResults = result.Results;
            if(searchResults == null)
            {
                return new MapSearcherResultsWithError(null, errorMessage);
            }

            var results = new List<SearchResult>(searchResults.Count);
            foreach(var searchResult in searchResults)
            {
                cancelToken.ThrowIfCancellationRequested();

                Distance? distance = null;
                // Distance needs both points known; a hit with an unknown location, or no device
                // fix, gets a null Distance.
                if(searchResult.Location is { IsNull: false, IsUnknown: false } && context?.CurrentLocation?.IsNull == false)
                {
                    distance = GeoTools.GetDistance(context.CurrentLocation, searchResult.Location);
                }

                results.Add(new SearchResult(searchResult, distance));
            }

            return new MapSearcherResultsWithError(results, errorMessage);
        }
        catch(Exception ex) when(ex is not OperationCanceledException)
        {
            // Error here is the searcher's message if it was already read, otherwise null.
            _logger.LogError(exception: ex, "Error occurred with MapSearcher {searcherId}", mapSearcher.UniqueId);
            return new MapSearcherResultsWithError(null, errorMessage);
        }
    }

    private async Task ShowEntitiesLocation(CancellationToken cancelToken)
    {
        // Only entity-name searches get parent paths; the ids come from results whose inner result
        // links an entity.
        if(SelectedSearchMode == SearchMode.Name && SearchResults.Any())
        {
            var entityIds = new List<Guid>();
            foreach(var result in SearchResults)
            {
                if(result.InnerResult is MapObjectMapSearcherResult { Link: not null } entityResult)
                {
                    entityIds.Add(entityResult.Link.Value);
                }
            }

            var entities = await _entityCache.GetEntitiesAsync<IEntity>(entityIds, true);
            // An empty result or a cancelled search ends here before any parent lookup.
            if(entities?.Any() == false || cancelToken.IsCancellationRequested)
            {
                return;
            }

            // Cached entities are updated at once; the rest are queued in one transaction and run
            // together in ExecuteAsync.
            using var transaction = _workspaceSecurityCenterClient.CreateTransaction();
            var toFetch = 0;
            foreach(var entity in entities!)
            {
                if(_parentsCache.TryGetValue(entity.Id, out var entityParents))
                {
                    var match = GetSearchResultMatchForEntity(entity.Id);
                    match?.UpdateParents(entityParents);
                }
                else
                {
                    // Counts queued lookups so ExecuteAsync runs only when something was queued.
                    ++toFetch;

                    await transaction.QueueAsync(
                        entity.GetRecursiveParentAreaAsync(),
                        (parents) =>
                    {
                        // Skips ids already cached, such as a duplicate link resolved by an
                        // earlier callback.
                        if(_parentsCache.ContainsKey(entity.Id))
                            return Task.CompletedTask;

                        _parentsCache.Add(entity.Id, [.. parents]);

                        if(parents != null && SearchResults.Any())
                        {
                            try
                            {
                                // Looked up again inside the callback because SearchResults may
                                // have changed since queuing.
                                var match = GetSearchResultMatchForEntity(entity.Id);
                                match?.UpdateParents([.. parents]);
                            }
                            catch(Exception ex)
                            {
                                _logger.LogError(ex, "Error while getting result match for entity.");
                            }
                        }

                        return Task.CompletedTask;
                    });
                }
            }

            if(toFetch > 0)
            {
                await transaction.ExecuteAsync();
            }
        }
    }

    /// <summary>
    /// Returns the first result linked to the id, so when several results link one entity, only the
    /// first gets its parents.
    /// </summary>
    private SearchResult? GetSearchResultMatchForEntity(Guid entityId)
    {
        return SearchResults
               .Where(searchResult => searchResult.InnerResult is MapObjectMapSearcherResult)
               .FirstOrDefault(searchResult => ((MapObjectMapSearcherResult)searchResult.InnerResult).Link == entityId);
    }

    /// <summary>
    /// Null results and results without a distance sort ahead; otherwise ascending distance, e.g.
    /// 20 m before 150 m.
    /// </summary>
    private int SortByDistance(SearchResult? x, SearchResult? y)
    {
        if(x == null && y == null) return 0;

        if(x == null) return -1;

        if(y == null) return 1;

        if(!x.Distance.HasValue) return -1;

        if(!y.Distance.HasValue) return 1;

        var xDistance = x.Distance.Value;
        return xDistance.CompareTo(y.Distance.Value);
    }

    [SuppressMessage(
        "Usage",
        "VSTHRD110:Observe result of async calls",
        Justification = "Fire and Forget")]
    private void OnCancelCommandExecute()
    {
        try
        {
            NavigationService.GoBackAsync(animated: true).FireAndForget();
        }
        catch(Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while navigating");
        }
    }

    [SuppressMessage(
        "Usage",
        "VSTHRD110:Observe result of async calls",
        Justification = "Fire and Forget")]
    private void OnSelectResultCommand(SearchResult? result)
    {
        _logger.LogDebug("Selecting searchResult {resultText}.{newLine}Details: {resultDetails}", result.Text, Environment.NewLine, result.Details);
        // On clicking a search result that does not correspond to the selected map object, we clear the current map selection
        if((_mapService.SelectedLocatableObject as IEntityMapObject)?.GuidValue != result.InnerResult.Id)
        {
            // Only reset the SelectedMapObject if SelectedMapObject is not the one linked with search result
            _mapService.SelectAsync(null).OnException(ex => _logger.LogError(ex, "Error while trying to clear map selection after search result pressed in SearchPage")).FireAndForget();
        }

        try
        {
            // Clearing the pin means the next visit starts without a restored query or Location
            // mode.
            _mapService.ClearSearchPin();
        }
        catch(Exception ex)
        {
            _logger.LogError(ex, "Error while clearing search pin");
        }

        // The tap command receives the wrapper, not the inner result.
        result?.OnTappedCommand.Execute(result);
        // GoBack to map page after result selection
        NavigationService.GoBackAsync(animated: true).FireAndForget();
    }

    #endregion
}
