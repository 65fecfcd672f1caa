/*
 * Shows the parking permits handed to a drawer widget as groups, split into restriction and permit
 * types, and lets the user filter them by name and pick one. Initialize must run first: it takes
 * the per-type group dictionary from the first managed item of Context and chooses the starting
 * type. After that, switching type or editing SearchFilter rebuilds the same
 * FilteredParkingPermits collection in place. Selecting a permit asks the widget to close and runs
 * that permit's OnSelected action.
 */
using System.Collections.ObjectModel;
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Data.Models;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Resources;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AlprImageManager.Components.Widgets.PermitSelection;

public sealed class PermitSelectionWidgetViewModel(IWorkspaceSecurityCenterClient scClient, IPageDialogService pageDialogService, IExternalModuleActionService<DrawerContext> externalModuleActionService, ILogger<PermitSelectionWidgetViewModel> logger, ICommandBuilder commandBuilder) : WidgetViewModel(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
{
    private ParkingPermitType _currentPermitType = ParkingPermitType.Restriction;

    private ObservableCollection<ParkingPermitsGroupModel> _filteredParkingPermits = [];

    private IDictionary<ParkingPermitType, ObservableCollection<ParkingPermitsGroupModel>> _parkingPermitsGroupsPerType = new Dictionary<ParkingPermitType, ObservableCollection<ParkingPermitsGroupModel>>();

    private string _searchFilter = string.Empty;

    private ParkingPermitModel? _selectedParkingPermit;

    public ParkingPermitModel? SelectedParkingPermit
    {
        get => _selectedParkingPermit;
        // The callback given to SetProperty requests the close first and then invokes the new
        // permit's OnSelected, if any; a null value only closes.
        set => SetProperty(ref _selectedParkingPermit, value, () =>
        {
            OnCloseRequested(false);
            value?.OnSelected?.Invoke();
        });
    }

    public string SearchFilter
    {
        get => _searchFilter;
        set => SetProperty(ref _searchFilter, value, ApplySearchFilter);
    }

    public bool PermitSelected
    {
        get => CurrentPermitType is ParkingPermitType.Permit;
        // A false value is ignored, so only the option being turned on switches the type and the
        // one turned off does nothing.
        set
        {
            if (value)
            {
                OnParkingPermitTypeSelectionChanged(ParkingPermitType.Permit);
            }
        }
    }

    public bool RestrictionSelected
    {
        get => CurrentPermitType is ParkingPermitType.Restriction;
        set
        {
            if (value)
            {
                OnParkingPermitTypeSelectionChanged(ParkingPermitType.Restriction);
            }
        }
    }

    public ParkingPermitType CurrentPermitType
    {
        get => _currentPermitType;
        set => SetProperty(ref _currentPermitType, value);
    }

    public ObservableCollection<ParkingPermitsGroupModel> FilteredParkingPermits
    {
        get => _filteredParkingPermits;
        set => SetProperty(ref _filteredParkingPermits, value);
    }

    public void Initialize()
    {
        // Nothing is loaded unless the first managed item is a ParkingPermitSelectionModel.
        if (Context?.ManagedItems?.FirstOrDefault() is ParkingPermitSelectionModel parkingPermitSelectionModel)
        {
            _parkingPermitsGroupsPerType = parkingPermitSelectionModel.ParkingPermitsGroups;

            // The requested type wins only if it has groups. Otherwise the default Restriction is
            // kept, unless it is empty too, in which case Permit is shown.
            if (_parkingPermitsGroupsPerType[parkingPermitSelectionModel.Type].Any())
            {
                CurrentPermitType = parkingPermitSelectionModel.Type;
            }
            else if (!_parkingPermitsGroupsPerType[CurrentPermitType].Any())
            {
                CurrentPermitType = ParkingPermitType.Permit;
            }

            FilteredParkingPermits.AddRange(_parkingPermitsGroupsPerType[CurrentPermitType]);
        }
    }

    private void OnParkingPermitTypeSelectionChanged(ParkingPermitType newParkingPermitType)
    {
        // Type changes made while IsBusy is set are dropped, and the list stays as it was.
        if (!IsBusy)
        {
            CurrentPermitType = newParkingPermitType;
            ApplySearchFilter();
        }
    }

    private void ApplySearchFilter()
    {
        // The collection is cleared and refilled rather than replaced, so anything bound to it
        // keeps the same instance.
        FilteredParkingPermits.Clear();

        if (!string.IsNullOrWhiteSpace(SearchFilter))
        {
            // Matching ignores case by upper-casing both sides, and it only searches permits of
            // the current type. For example, the filter "lot" matches "North Lot".
            var matchingPermits = GetAllParkingPermits().Where(parkingPermit => parkingPermit.Name.ToUpperInvariant().Contains(SearchFilter.ToUpperInvariant())).ToList();
            // All matches are put into one group with a localized search-results title, so the
            // original grouping is not shown while filtering.
            var searchResult = new ParkingPermitsGroupModel(ResourcesProvider.GetString("STE_LABEL_SEARCH_RESULTS"), matchingPermits);
            FilteredParkingPermits.Add(searchResult);
        }
        else
        {
            FilteredParkingPermits.AddRange(_parkingPermitsGroupsPerType[CurrentPermitType]);
        }
    }

    private IList<ParkingPermitModel> GetAllParkingPermits()
    {
        // Each group is enumerated as its permits, so SelectMany flattens all groups of the
        // current type into one list.
        return _parkingPermitsGroupsPerType[CurrentPermitType].SelectMany(parkingPermitGroup => parkingPermitGroup).ToList();
    }
}
