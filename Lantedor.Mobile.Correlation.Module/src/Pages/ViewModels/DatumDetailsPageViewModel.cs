/*
 * Backs the datum details page: InitializeAsync either shows the sub models it is given or,
 * lacking them, calls FindRelatedDataAsync to fill Values with one TypeItem per kind of related
 * datum. Selecting a TypeItem builds a viewer for each of its datums and puts them in SubModels.
 * IsRefreshing is true only while the related data is queried.
 */
using System.Collections.ObjectModel;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Correlation.Common;
using Lantedor.Mobile.Correlation.Controls.ViewModels;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Correlation.Pages.ViewModels;

/// <summary>
/// Shows a datum and the data related to it: the datums found around its location within the
/// correlation radius and time range, counted by kind. Picking a kind lists its datums.
/// </summary>
public sealed class DatumDetailsPageViewModel : PageViewModelBase
{
    private readonly ICorrelationService _correlationService;
    private readonly IDatumFormattingService _datumFormattingService;
    private readonly ILogger<DatumDetailsPageViewModel> _logger;

    private IDatumViewModel _datumViewModel;
    /// <summary>
    /// Starts as an empty list so the view has a non-null list before InitializeAsync runs.
    /// </summary>
    private IList<IDatumViewModel> _subModels = new List<IDatumViewModel>();
    private bool _isRefreshing;
    private string _searchDetails;

    public DatumDetailsPageViewModel(INavigationService navigationService, ICorrelationService correlationService, IDatumFormattingService datumFormattingService,
        ILogger<DatumDetailsPageViewModel> logger, ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _correlationService = correlationService;
        _datumFormattingService = datumFormattingService;
        _logger = logger;

        GoBackCommand = CreateCommand(() => NavigationService.GoBackAsync());
        SelectItemCommand = commandBuilder.Build<TypeItem>(OnSelectItemAsync);
    }

    public IAsyncCommand GoBackCommand { get; }

    public IAsyncCommand<TypeItem> SelectItemCommand { get; }

    public IDatumViewModel DatumViewModel
    {
        get => _datumViewModel;
        set => SetProperty(ref _datumViewModel, value);
    }

    public IList<IDatumViewModel> SubModels
    {
        get => _subModels;
        set => SetProperty(ref _subModels, value);
    }

    public ObservableCollection<TypeItem> Values { get; } = new();

    public bool IsRefreshing
    {
        get => _isRefreshing;
        set => SetProperty(ref _isRefreshing, value);
    }

    public string SearchDetails
    {
        get => _searchDetails;
        set => SetProperty(ref _searchDetails, value);
    }

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        if (parameters is not DatumDetailsParameters details)
        {
            // Any other parameter type leaves the page empty.
            return;
        }

        Title = details.Title;
        DatumViewModel = details.MainModel;

        // Given sub models take precedence: no query is made and Values stays empty; with neither
        // sub models nor a datum, nothing is loaded.
        if (details.SubModels != null)
        {
            SubModels = details.SubModels;
        }
        else if (details.MainModel?.Datum != null)
        {
            await FindRelatedDataAsync(details.MainModel.Datum);
        }
    }

    /// <summary>
    /// Queries the datums around the datum, leaves the datum itself out and counts the others by
    /// kind, in the order the kinds are first met.
    /// </summary>
    internal async Task FindRelatedDataAsync(IDatum datum)
    {
        IsRefreshing = true;
        try
        {
            var radius = _correlationService.CorrelationRadius;
            var timeRange = _correlationService.CorrelationTimeRange;
            // The radius is shown as its own text and the range in whole minutes, rounded: a range
            // of 1 h 30 min gives "90 min".
            SearchDetails = $"{radius}, {timeRange.TotalMinutes:0} min";

            var datums = await _correlationService.QueryAsync(datum.Location, radius, timeRange, null);
            // Registrations sharing a plugin id and data source type keep the first one's name, so
            // duplicate keys never make ToDictionary throw.
            var names = _correlationService.ListRegistrations()
                .GroupBy(registration => new DatumTypeKey(registration.PluginId, registration.PluginDatasourceType))
                .ToDictionary(group => group.Key, group => group.First().PluginDatatypeName);

            // Cleared only after the query succeeded, so a failed query keeps the earlier items; a
            // repeated call replaces them instead of appending.
            Values.Clear();
            // A null result counts as no datums, the datum itself is left out by its key, and
            // GroupBy keeps first-met order: related kinds A, B, A give two items, A with 2 datums
            // and B with 1.
            foreach (var group in (datums ?? new List<IDatum>())
                         .Where(related => !related.DatumKey.Equals(datum.DatumKey))
                         .GroupBy(related => related.TypeKey))
            {
                var related = group.ToList();
                names.TryGetValue(group.Key, out var name);
                // The icon of the kind comes from its first datum; it is null when the formatting
                // service gives none or something other than a DatumImageWrapper.
                var icon = (_datumFormattingService.GetIcon(related[0])?.Icon as DatumImageWrapper)?.ImageSource;
                // A kind with no registered name falls back to the text of its correlated datum
                // type.
                Values.Add(new TypeItem(group.Key, name ?? group.Key.CorrelatedDatumType.ToString(), icon, related));
            }
        }
        catch (Exception exception)
        {
            // Errors are only logged; Values keeps whatever was added before the failure.
            _logger.LogError(exception, "Unable to find the data related to the datum");
        }
        finally
        {
            IsRefreshing = false;
        }
    }

    /// <summary>
    /// Lists the datums of the kind picked, each shown with its title, description and fields.
    /// </summary>
    private async Task OnSelectItemAsync(TypeItem item)
    {
        if (item == null)
        {
            return;
        }

        var models = new List<IDatumViewModel>();
        foreach (var datum in item.Datums)
        {
            // Datums are formatted one at a time, so the viewers keep the order of item.Datums.
            var (title, description, values) = await _datumFormattingService.GetViewForDatumAsync(datum);
            var viewModel = InstanceResolver.Resolve<DatumViewerViewModel>();
            // A title or description whose value is not a string is passed as null, and missing
            // field values become an empty list.
            viewModel.Initialize(datum, title?.Value as string, description?.Value as string, item.Icon, values ?? new List<FieldValue>());
            viewModel.ShowTitle = true;
            viewModel.ShowDescription = true;
            models.Add(viewModel);
        }

        // Assigned once all viewers are built, so the view gets a single change rather than a
        // growing list.
        SubModels = models;
    }
}
