using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Data.Models;
using Lantedor.Mobile.Sipelia.Extensions;
using Lantedor.Mobile.Sipelia.Pages.ViewModels.Interfaces;
using Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels;

/// <summary>
/// Represents a view model for the recent call list control.
/// </summary>
public sealed class RecentCallListControlViewModel : ViewModelBase, IContactSelectionActionDelegate
{
    private readonly ICallHistoryService _callHistoryService;
    private readonly ILogger<RecentCallListControlViewModel> _logger;

    private ObservableCollection<CallHistoryInfoModel> _filteredcallHistory = new ObservableCollection<CallHistoryInfoModel>();

    /// <summary>
    /// This holds the unfiltered history, either the latest set from the service or the set passed
    /// in the last change event; the collection shown is always rebuilt from it.
    /// </summary>
    private ISet<CallHistoryInfo> _callHistory;
    /// <summary>
    /// A single slot means only one rebuild runs at a time when a history change and a search
    /// overlap.
    /// </summary>
    private SemaphoreSlim _semaphore;
    private CallHistoryInfoModel _selectedRecent;
    private string _searchText;

    private Action<ContactModel> _contactSelectionAction;

    /// <summary>
    /// Initializes a new instance of the <see cref="RecentCallListControlViewModel" /> class.
    /// </summary>
    /// <param name="callHistoryService">The call history service.</param>
    /// <param name="logger">The logger.</param>
    /// <param name="commandBuilder">The command builder.</param>
    public RecentCallListControlViewModel(ICallHistoryService callHistoryService, ILogger<RecentCallListControlViewModel> logger, ICommandBuilder commandBuilder) : base(commandBuilder)
    {
        _callHistoryService = callHistoryService;
        _logger = logger;
        _searchText = string.Empty;
        _semaphore = new SemaphoreSlim(1);

        SelectCommand = commandBuilder.Build<CallHistoryInfoModel>(OnSelectCommandExecute);
        SearchCommand = commandBuilder.Build(RefreshCallHistory);
        // The subscription is made in the constructor and removed only when Destroy is called with
        // destroying set to true.
        Subscribe();
    }

    /// <summary>
    /// Gets the filtered calls history.
    /// </summary>
    public ObservableCollection<CallHistoryInfoModel> FilteredCallHistory
    {
        get => _filteredcallHistory;
        set => SetProperty(ref _filteredcallHistory, value);
    }

    /// <summary>
    /// Gets or sets the search text.
    /// </summary>
    public string SearchText
    {
        get => _searchText; 
        set
        {
            // Clearing the search text restores the full list at once, while a non-empty text
            // waits for SearchCommand.
            SetProperty(ref _searchText, value, ShouldRefreshCallHistoryIfSearchEmpty);
            
        }
    }

    /// <summary>
    /// Gets the select command.
    /// </summary>
    public IActionCommand<CallHistoryInfoModel> SelectCommand { get; }

    public IActionCommand SearchCommand { get; }

    /// <summary>
    /// Gets the selected Recent.
    /// </summary>
    public CallHistoryInfoModel SelectedRecent
    {
        get => _selectedRecent;
        set => SetProperty(ref _selectedRecent, value);
    }

    /// <summary>
    /// Releases allocated unmanaged and managed resources.
    /// </summary>
    protected override void Destroy(bool destroying)
    {
        try
        {
            if (!destroying)
            {
                return;
            }

            Unsubscribe();
        }
        finally
        {
            base.Destroy(destroying);
        }
    }

    /// <summary>
    /// Executes when the select command is executed.
    /// </summary>
    /// <param name="selectedContact">The Recent.</param>
    private void OnSelectCommandExecute(CallHistoryInfoModel selectedContact)
    {
        try
        {
            // The contact is built from the selected entry's other party; a null selection or a
            // conversion error is only logged.
            var contact = ContactModel.FromData(selectedContact.OtherParty);
            _contactSelectionAction?.Invoke(contact);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while selecting contact");
        }
    }

    /// <summary>
    /// Initializes the asynchronous.
    /// </summary>
    /// <param name="parameters">The parameters.</param>
    public override Task InitializeAsync(NavigationParameters parameters)
    {
        // The history is loaded here, so a change event that arrives earlier is replaced by this
        // snapshot.
        _callHistory = _callHistoryService.GetAllCallHistory();
        RefreshCallHistory();

        return base.InitializeAsync(parameters);
    }

    /// <summary>
    /// Clears the currently selected contact.
    /// </summary>
    public void ClearSelection()
    {
        SelectedRecent = null;
    }

    /// <summary>
    /// Sets a delegate that is invoked when the user selects a contact.
    /// </summary>
    /// <param name="contactSelectionAction">The delegate.</param>
    public void SetContactSelectionAction(Action<ContactModel> contactSelectionAction)
    {
        _contactSelectionAction = contactSelectionAction;
    }

    private void Subscribe()
    {
        _callHistoryService.CallHistoryChanged += OnCallHistoryChanged;
    }

    private void Unsubscribe()
    {
        _callHistoryService.CallHistoryChanged -= OnCallHistoryChanged;
    }

    private void OnCallHistoryChanged(ISet<CallHistoryInfo> callHistory)
    {
        _callHistory = callHistory;
        RefreshCallHistory();
    }

    private void ShouldRefreshCallHistoryIfSearchEmpty()
    {
        if (SearchText == string.Empty)
        {
            RefreshCallHistory();
        }
    }

    private void RefreshCallHistory()
    {
        UpdateCallHistory(_callHistory);
    }

    private async void UpdateCallHistory(ISet<CallHistoryInfo> callHistory)
    {
        //The selected info will be lost after SelectedRecent = null so we hold the informations to restore the selection
        var selectedRecentTmp = SelectedRecent;
        // Selection is cleared before the collection is replaced, so the view is never bound to an
        // item missing from the new list.
        SelectedRecent = null;
        await _semaphore.RunSafe(() =>
        {
            FilteredCallHistory = new ObservableCollection<CallHistoryInfoModel>(callHistory
                .Select(b => CallHistoryInfoModel.FromData(b))
                .Where(ShouldDisplayCallHistoryInfo)
                .ToList());
        });
        if (selectedRecentTmp != null)
        {
            // Entries are rebuilt as new objects, so the selection is matched again by CallId; if
            // the call is filtered out, the selection stays empty.
            SelectedRecent = FilteredCallHistory.FirstOrDefault(callHistoryInfo => callHistoryInfo.CallId == selectedRecentTmp.CallId);
        }
    }

    private bool ShouldDisplayCallHistoryInfo(CallHistoryInfoModel callHistoryInfo)
    {
        // An empty search matches every entry through the name test, so the extension test is
        // irrelevant in that case.
        bool nameContainsSearchText = _searchText == string.Empty || callHistoryInfo.OtherParty.Name.Contains(SearchText, StringComparison.InvariantCultureIgnoreCase);
        // The extension is compared as text, so a search of "12" matches extension 3120.
        bool extensionContainsSearchText = callHistoryInfo.OtherParty.Extension.ToString().Contains(SearchText, StringComparison.InvariantCultureIgnoreCase);
        return nameContainsSearchText || extensionContainsSearchText;
    }
}
