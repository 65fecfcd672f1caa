/*
 * Backs a page that lists the threat levels currently selected in the threat level service and
 * lets the user clear them. UpdateThreatLevels rebuilds the visible list from the service at
 * construction, after an explicit refresh, after a reset and whenever the service raises
 * Refreshed. CanReset follows the list's count and controls whether ResetCommand can run. The
 * Refreshed subscription made in the constructor is removed in Destroy.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Pages.ViewModels;

/// <summary>
/// The threat levels set on the system, which the user can reset.
/// </summary>
public sealed class ThreatLevelsPageViewModel : PageViewModelBase
{
    private readonly IThreatLevelService _threatLevelService;
    private readonly IPageDialogService _pageDialogService;
    private readonly IToastMessageService _toastService;
    private readonly IThreadService _threadService;
    private readonly ILogger<ThreatLevelsPageViewModel> _logger;
    private bool _canReset;
    private bool _showHeader;

    public ThreatLevelsPageViewModel(INavigationService navigationService,
                                     ICommandBuilder commandBuilder,
                                     IThreatLevelService threatLevelService,
                                     IPageDialogService pageDialogService,
                                     IToastMessageService toastService,
                                     IThreadService threadService,
                                     ILogger<ThreatLevelsPageViewModel> logger)
        : base(navigationService, commandBuilder)
    {
        _threatLevelService = threatLevelService;
        _pageDialogService = pageDialogService;
        _toastService = toastService;
        _threadService = threadService;
        _logger = logger;

        Title = ResourcesProvider.GetString("Str_ThreatLevels");
        // The back navigation is started without being awaited and handed to FireAndForgetSafe
        // with the logger, since the command itself is synchronous.
        CancelCommand = commandBuilder.Build(() => NavigationService.GoBackAsync().FireAndForgetSafe(_logger));
        RefreshCommand = commandBuilder.Build(RefreshAsync);
        ResetCommand = commandBuilder
            .ThatObservesProperty(() => CanReset)
            .Build(ResetAsync, () => CanReset);

        // Subscribed here and removed in Destroy; the first UpdateThreatLevels fills the list from
        // what the service already holds, before any refresh.
        _threatLevelService.Refreshed += OnThreatLevelsRefreshed;
        UpdateThreatLevels();
    }

    public IActionCommand CancelCommand { get; }

    public IAsyncCommand RefreshCommand { get; }

    public IAsyncCommand ResetCommand { get; }

    /// <summary>
    /// Gets the threat levels set; the list itself never changes, its content does.
    /// </summary>
    public ObservableCollection<ThreatLevelModel> ThreatLevels { get; } = new();

    /// <summary>
    /// Gets a value indicating whether a threat level is set, so there is something to reset.
    /// </summary>
    public bool CanReset
    {
        get => _canReset;
        private set => SetProperty(ref _canReset, value);
    }

    public bool ShowHeader
    {
        get => _showHeader;
        private set => SetProperty(ref _showHeader, value);
    }

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);
        // Without ThreatLevelParameters the header stays hidden.
        ShowHeader = (parameters as ThreatLevelParameters)?.ShowHeader ?? false;
        // Fresh values are fetched each time the page is initialized.
        await RefreshAsync();
    }

    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            _threatLevelService.Refreshed -= OnThreatLevelsRefreshed;
        }

        base.Destroy(destroying);
    }

    private async Task RefreshAsync()
    {
        // IsBusy is cleared in finally, so a failed refresh does not leave the page busy; the
        // exception still reaches the caller.
        IsBusy = true;
        try
        {
            await _threatLevelService.RefreshAsync();
            // UpdateThreatLevels changes the bound collection, so it is run on the main thread.
            await _threadService.InvokeOnMainThreadAsync(UpdateThreatLevels);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Resets the system, once the user confirms: no threat level stays set.
    /// </summary>
    private async Task ResetAsync()
    {
        // Nothing is sent to the service unless the user confirms in the dialog.
        var confirmed = await _pageDialogService.DisplayAlertAsync(ResourcesProvider.GetString("Str_ThreatLevels"),
            ResourcesProvider.GetString("STR_CHANGETHREATLEVEL_CONFIRMATION"), ResourcesProvider.GetString("STR_OK"), ResourcesProvider.GetString("STR_CANCEL"));
        if (!confirmed)
        {
            return;
        }

        IsBusy = true;
        try
        {
            var succeeded = await _threatLevelService.SetActiveThreatLevelAsync(Guid.Empty);
            if (succeeded)
            {
                _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_MESSAGE_CHANGE_THREAT_LEVEL"));
            }
            else
            {
                _toastService.DisplayLongToast(ResourcesProvider.GetString("STR_ERROR_EXECUTE_ACTION"));
            }

            // Rebuilt from the service whether or not the reset succeeded; the outcome only
            // chooses the toast.
            await _threadService.InvokeOnMainThreadAsync(UpdateThreatLevels);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// The handler posts the update to the main thread instead of running it on the thread that
    /// raised the event.
    /// </summary>
    private void OnThreatLevelsRefreshed(object sender, EventArgs e) => _threadService.InvokeOnMainThread(UpdateThreatLevels);

    private void UpdateThreatLevels()
    {
        // Copied to a list first, so the service's collection is read completely before the bound
        // collection is cleared and refilled.
        var active = _threatLevelService.ThreatLevels.Where(threatLevel => threatLevel.IsSelected).ToList();
        ThreatLevels.Clear();
        foreach (var threatLevel in active)
        {
            ThreatLevels.Add(threatLevel);
        }

        // Example: three levels with one selected give one item and CanReset true; none selected
        // give an empty list and ResetCommand cannot run.
        CanReset = ThreatLevels.Count > 0;
    }
}
