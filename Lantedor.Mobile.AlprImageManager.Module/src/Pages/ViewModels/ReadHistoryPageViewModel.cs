/*
 * Backs the read history page. It loads parking reads from the history service, converts each one
 * to a ParkingInfoModel and shows them in FilteredReadModels. Navigating to the page, clearing the
 * search filter and both commands all run ExecuteUpdateReadsAsync. Selecting a read runs its
 * OnSelected callback, which hands the read to the drawer and, once the drawer accepts it, loads
 * the read's image in the background. The drawer's hidden event clears the selection; its handler
 * is attached in InitializeAsync and removed in Destroy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

using Lantedor.Client.Extensions;
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Data.Converters.Interfaces;
using Lantedor.Mobile.AlprImageManager.Data.Domain;
using Lantedor.Mobile.AlprImageManager.Data.Models;
using Lantedor.Mobile.AlprImageManager.Services.History.Interfaces;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces;

using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AlprImageManager.Pages.ViewModels;

public sealed class ReadHistoryPageViewModel : PageViewModelBase
{
#region Fields

    private readonly IHistoryService _historyService;
    private readonly ILogger<ReadHistoryPageViewModel> _logger;
    /// <summary>
    /// Filled by the first non-empty fetch and replaced only by a refresh with no search filter.
    /// An empty search filter restores the list from here without a service call.
    /// </summary>
    private readonly ObservableCollection<ParkingInfoModel> _parkingInfoModelsCache;
    private readonly IConverter<ParkingInfo, ParkingInfoModel> _readResultModelConverter;

    /// <summary>
    /// Holds the items last handed to the drawer. UpdateImageAsync checks the first entry to decide
    /// whether an arriving image still belongs there.
    /// </summary>
    private List<object>? _drawerManagedItems;
    private IDrawerViewModel? _drawerViewModel;
    private ObservableCollection<ParkingInfoModel>? _filteredReadModels;
    private bool _isRefreshing;
    private bool _isWaiting;
    /// <summary>
    /// Passed unchanged to the history service as the search term; null or empty counts here as no
    /// search.
    /// </summary>
    private string? _searchFilter;
    private ParkingInfoModel? _selectedReadResultModel;

#endregion

#region Constructors

    public ReadHistoryPageViewModel(IHistoryService historyService,
                                    ILogger<ReadHistoryPageViewModel> logger,
                                    INavigationService navigationService,
                                    IConverter<ParkingInfo, ParkingInfoModel> converter,
                                    ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _logger = logger.ThrowIfNull();
        _historyService = historyService.ThrowIfNull();
        _readResultModelConverter = converter.ThrowIfNull();
        _drawerManagedItems = [];
        _searchFilter = string.Empty;
        _isRefreshing = false;
        _isWaiting = false;
        _parkingInfoModelsCache = [];
        _filteredReadModels = [];
        // Both commands go through the same busy-tracking builder. They share the update path
        // below and differ only in that refresh also resets the drawer, the selection and, with no
        // search, the cached history.
        RefreshReadsCommand = CreateCommandThatObserveAndChangeIsBusy(ExecuteRefreshReads);
        UpdateReadsCommand = CreateCommandThatObserveAndChangeIsBusy(ExecuteUpdateReadsAsync);
    }

#endregion

#region Properties

    public ICommand RefreshReadsCommand { get; }
    public ICommand UpdateReadsCommand { get; }

    public ParkingInfoModel? SelectedReadResultModel
    {
        get => _selectedReadResultModel;
        set
        {
            // Clears the flag on the previous selection before flagging the new one, so the old
            // and new reads do not both stay flagged through this property.
            if (_selectedReadResultModel is not null)
            {
                _selectedReadResultModel.IsSelected = false;
            }

            if (value is not null)
            {
                value.IsSelected = true;
            }

            // The new value's OnSelected is passed to SetProperty as its callback; for reads built
            // in TryGetReadHistoryAsync, this leads to OnReadSelectedCallback. With a null value,
            // the callback has nothing to call.
            SetProperty(ref _selectedReadResultModel, value, () => { value?.OnSelected?.Invoke(); });
        }
    }

    public bool IsRefreshing
    {
        get => _isRefreshing;
        set => SetProperty(ref _isRefreshing, value);
    }

    public bool IsWaiting
    {
        get => _isWaiting;
        set => SetProperty(ref _isWaiting, value);
    }

    public IDrawerViewModel? DrawerViewModel
    {
        get => _drawerViewModel;
        set => SetProperty(ref _drawerViewModel, value);
    }

    public List<object>? DrawerManagedItems
    {
        get => _drawerManagedItems;
        set => SetProperty(ref _drawerManagedItems, value);
    }

    public string? SearchFilter
    {
        get => _searchFilter;
        set => SetProperty(ref _searchFilter, value, OnSearchFilterChanged);
    }

    public ObservableCollection<ParkingInfoModel>? FilteredReadModels
    {
        get => _filteredReadModels;
        set => SetProperty(ref _filteredReadModels, value);
    }

    /// <summary>
    /// Only a cleared filter triggers an update. Typing a non-empty filter leaves the list alone
    /// until one of the commands runs.
    /// </summary>
    private async void OnSearchFilterChanged()
    {
        if (string.IsNullOrEmpty(SearchFilter))
        {
            await ExecuteUpdateReadsAsync();
        }
    }

#endregion

#region Overloaded

    public override async Task InitializeAsync(NavigationParameters? parameters)
    {
        await base.InitializeAsync(parameters);

        // The hidden handler is attached only if a drawer is already set when initialization runs.
        if (DrawerViewModel is not null)
        {
            DrawerViewModel.DrawerHidden += OnDrawerHidden;
        }
    }

    public override async Task OnNavigatedTo(NavigationParameters? parameters)
    {
        await base.OnNavigatedTo(parameters);
        // Each visit calls the service only when the cache is empty or a filter is set.
        await ExecuteUpdateReadsAsync();
    }

#endregion

#region Events

    private void OnDrawerHidden(object? sender, DrawerHiddenEventArgs arg)
    {
        // Clearing the selection also unflags the read in the list.
        SelectedReadResultModel = null;
    }

#endregion

#region Methods

    private async Task ExecuteRefreshReads()
    {
        IsRefreshing = true;

        try
        {
            DrawerViewModel?.ResetRequested();
            SelectedReadResultModel = null;
            // Without a search the cached history is dropped, so the update below asks the service
            // again and seeds the cache with the new full history.
            if (string.IsNullOrEmpty(SearchFilter))
            {
                _parkingInfoModelsCache.Clear();
            }

            await ExecuteUpdateReadsAsync();
        }
        catch (Exception e)
        {
            _logger.LogError("Something went wrong while refreshing reads: {0}", e);
        }
        finally
        {
            // Reset in finally so the refreshing state ends even when the update throws.
            IsRefreshing = false;
        }
    }

    private async Task ExecuteUpdateReadsAsync()
    {
        // An empty cache, for example after a first load that returned nothing, still falls
        // through to a service call even with no search.
        if (_parkingInfoModelsCache.Count > 0 && string.IsNullOrEmpty(SearchFilter))
        {
            FilteredReadModels!.Clear();
            FilteredReadModels.AddRange(_parkingInfoModelsCache);

            return;
        }

        IsWaiting = true;
        var parkingInfoModelsHistory = await TryGetReadHistoryAsync();

        // The cache is seeded only while it is empty. Filtered results therefore never overwrite
        // the full history; a refresh without a search empties it first so it is reloaded.
        if (!(_parkingInfoModelsCache.Count > 0))
        {
            _parkingInfoModelsCache.Clear();
            _parkingInfoModelsCache.AddRange(parkingInfoModelsHistory);
        }

        // A failed or empty fetch yields an empty list, so the visible list is cleared rather than
        // left showing old results.
        FilteredReadModels!.Clear();
        FilteredReadModels.AddRange(parkingInfoModelsHistory);
        IsWaiting = false;
    }

    private async Task<IList<ParkingInfoModel>> TryGetReadHistoryAsync()
    {
        // Starts empty so that an unsuccessful service result and a caught exception both return
        // an empty list instead of null.
        IList<ParkingInfoModel> parkingInfoModels = new List<ParkingInfoModel>();

        try
        {
            var (wasSuccessful, reads) = await _historyService.TryGetReadHistoryAsync(SearchFilter);

            if (wasSuccessful)
            {
                foreach (var read in reads)
                {
                    // A throw here ends the loop in the catch below, and the reads already
                    // converted are still returned.
                    var parkingInfoModel = _readResultModelConverter.FromData(read);
                    // The closure captures this model so the shared callback knows which read was
                    // chosen.
                    parkingInfoModel.OnSelected = () => OnReadSelectedCallback(parkingInfoModel);
                    parkingInfoModels.Add(parkingInfoModel);
                }
            }
        }
        catch (Exception e)
        {
            _logger.LogError("Something went wrong while getting read history: {0}", e);
        }

        return parkingInfoModels;
    }

    /// <summary>
    /// Loads the read's image, sent as base64, and attaches it to the first drawer item while that
    /// item is still this read. Rotation is fixed at 0.
    /// </summary>
    private async Task UpdateImageAsync(string readId)
    {
        var (wasSuccessful, byte64Image) = await _historyService.TryGetReadImageAsync(readId);

        if (wasSuccessful && !string.IsNullOrEmpty(byte64Image))
        {
            var byteImage = Convert.FromBase64String(byte64Image);
            var image = new ImageData(byteImage, 0.0f);
            // The image can arrive after the user has picked another read. The id check drops it
            // unless the first drawer item is still this read: selecting read A and then B before
            // A's image returns leaves B's drawer untouched.
            if (DrawerManagedItems![0] is ParkingInfoModel model && model.ReadInfo.ReadId == readId)
            {
                model.ReplaceImage(image);
            }
        }
    }

    private async void OnReadSelectedCallback(ParkingInfoModel selection)
    {
        if (DrawerViewModel is null)
        {
            return;
        }

        // A new single-item list is assigned rather than the old one being changed, so
        // DrawerManagedItems changes reference on each selection.
        DrawerManagedItems = new List<object> {selection};
        var wasSuccessful = await DrawerViewModel.SetRequestedAsync(DrawerManagedItems);

        // The image is fetched only after the drawer accepts the items, and only if the read has
        // no image yet, so reselecting a read reuses its loaded image.
        if (wasSuccessful && selection.Image is null)
        {
            // Discarding the task lets the selection handler finish without waiting for the image
            // download.
            _ = UpdateImageAsync(selection.ReadInfo.ReadId);
        }
    }

    protected override void Destroy(bool destroying)
    {
        base.Destroy(destroying);

        if (DrawerViewModel is not null)
        {
            // Detaches the hidden handler added in InitializeAsync from whichever drawer is set
            // now.
            DrawerViewModel.DrawerHidden -= OnDrawerHidden;
        }
    }

#endregion
}
