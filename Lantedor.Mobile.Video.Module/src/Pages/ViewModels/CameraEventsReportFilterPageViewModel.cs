/*
 * Backs a filter page for camera event reports: the user edits a private CameraEventsFilter,
 * copied from the initial value passed in navigation parameters, and the outcome goes back to the
 * caller through a TaskCompletionSource it supplied. While the page is shown, changes to the
 * filter are relayed as PropertyChanged notifications, including the derived summary texts; the
 * handler is attached in InitializeAsync and on back-navigation, and detached in OnNavigatedFrom
 * and Destroy. Cameras are picked through the entity browser page, and the picked entities are
 * expanded into camera ids. Event types are picked in a multi-selection dialog limited to the
 * types available to the user. Done returns the edited filter and time filter, and Cancel returns
 * the initial values.
 */
namespace Lantedor.Mobile.Video.Pages.ViewModels;

using System.Collections.ObjectModel;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Video.Converters;
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Video.Extensions;
using Lantedor.Mobile.Video.PersistentSettings;
using Lantedor.Mobile.Windows.Controls.Controls.ViewModels;
using Lantedor.Mobile.Windows.Controls.Helpers;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Resources;
using Lantedor.Workspace;
using Lantedor.Workspace.Data;
using Microsoft.Extensions.Logging;

public sealed class CameraEventsReportFilterPageViewModel : PageViewModelBase
{
    /// <summary>
    /// The same key is passed as both the start and the save root area key of the camera browser,
    /// so this page reads and writes one stored root area.
    /// </summary>
    private const string LastRootAreaEntityKey = "CameraEventsReportFilter";

    /// <summary>
    /// Working copy edited by the page; SelectedCameras, Message and CameraEventTypeFilters forward
    /// to it, and Done hands this instance back in its result.
    /// </summary>
    private readonly CameraEventsFilter _cameraEventsFilter = new CameraEventsFilter();
    private readonly IValueSelectionService _valueSelectionService;
    private readonly IToastMessageService _toastMessageService;
    private readonly IAllowedEntityTypeService _allowedEntityTypeService;
    private readonly IVideoPersistentSettings _videoPersistentSettings;
    private readonly ICameraExtractorService _cameraExtractorService;
    private readonly ILogger _logger;
    /// <summary>
    /// Starts from the setting's default and is overwritten in the constructor only when the role
    /// settings hold a value. It is later combined with the persisted preference.
    /// </summary>
    private bool CanShowOfflineEntities { get; } = AdvancedSettingDefinitions.CanShowOfflineEntities.DefaultValue;

    /// <summary>
    /// Assigned only when the parameters are CameraEventsReportFilterParameters, and completed by
    /// both Cancel and Done.
    /// </summary>
    private TaskCompletionSource<CameraEventsReportFiltersResult> _taskCompletion;
    /// <summary>
    /// Kept apart from the working filter and returned unchanged by Cancel, together with the
    /// initial time filter.
    /// </summary>
    private CameraEventsFilter _initialCameraEventsFilter;
    private TimeFilter _initialTimeFilter;
    /// <summary>
    /// Both the choices offered in the event selection dialog and the set that Reset narrows the
    /// default filter to.
    /// </summary>
    private IList<CameraEventTypeFilter> _availableCameraEventTypeFiltersForUser;
    private bool _canEnterMessage;

    public TimeFilterSelectionViewModel TimeFilterSelection { get; set; }

    /// <summary>
    /// Recomputed on every read; the filter handler raises its notification whenever
    /// SelectedCameras changes.
    /// </summary>
    public string SelectedCamerasText
    {
        get => GenerateCamerasText();
    }

    public string SelectedEventsText
    {
        get => GenerateEventsText();
    }

    public IList<Guid> SelectedCameras
    {
        get => _cameraEventsFilter.SelectedCameras;
        set => _cameraEventsFilter.SelectedCameras = value;
    }

    public string Message
    {
        get => _cameraEventsFilter.Message;
        set => _cameraEventsFilter.Message = value;
    }

    public ISet<CameraEventTypeFilter> CameraEventTypeFilters
    {
        get => _cameraEventsFilter.CameraEventTypeFilters;
        set => _cameraEventsFilter.CameraEventTypeFilters = value;
    }

    public bool CanEnterMessage
    {
        get => _canEnterMessage;
        set => SetProperty(ref _canEnterMessage, value);
    }

    public IActionCommand CancelCommand { get; }
    public IActionCommand DoneCommand { get; }
    public IActionCommand ResetDefaultCommand { get; }
    public IAsyncCommand SelectCamerasCommand { get; }
    public IAsyncCommand SelectEventsCommand { get; }

    public CameraEventsReportFilterPageViewModel(
        INavigationService navigationService,
        IValueSelectionService valueSelectionService,
        IToastMessageService toastMessageService,
        IAllowedEntityTypeService allowedEntityTypeService,
        IVideoPersistentSettings videoPersistentSettings,
        ICameraExtractorService cameraExtractorService,
        IRoleAdvancedSettingsService roleAdvancedSettingsService,
        ILogger<CameraEventsReportFilterPageViewModel> logger,
        ICommandBuilder commandBuilder) : base(navigationService, commandBuilder)
    {
        _valueSelectionService = valueSelectionService;
        _toastMessageService = toastMessageService;
        _allowedEntityTypeService = allowedEntityTypeService;
        _videoPersistentSettings = videoPersistentSettings;
        _cameraExtractorService = cameraExtractorService;
        _logger = logger;
        // Cancel and Done cannot run while IsBusy is set; Reset has no such guard.
        CancelCommand = commandBuilder.Build(OnCancelCommandExecute, () => !IsBusy);
        DoneCommand = commandBuilder.Build(OnDoneCommandExecute, () => !IsBusy);
        ResetDefaultCommand = commandBuilder.Build(OnResetDefaultCommandExecute);
        
        SelectCamerasCommand = CreateCommand(ExecuteSelectedCamerasCommandAsync);
        SelectEventsCommand = CreateCommand(ExecuteSelectedEventsCommandAsync);

        // Only a value present in the role settings replaces the default.
        if (roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.CanShowOfflineEntities.Name, out bool showOfflineEntities))
        {
            CanShowOfflineEntities = showOfflineEntities;
        }
    }

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);
        // The handler is attached before the initial copy, so any change notifications that the
        // copy raises reach the bindings.
        _cameraEventsFilter.PropertyChanged += OnCameraEventsReportFiltersPropertyChanged;

        // Any other parameter type leaves the completion source, initial values and available
        // types null.
        if (parameters is CameraEventsReportFilterParameters typesPageParameters)
        {
            _taskCompletion = typesPageParameters.TaskCompletion;
            _initialCameraEventsFilter = typesPageParameters.CameraEventsFilterInitialValue;
            _availableCameraEventTypeFiltersForUser = typesPageParameters.AvailableCameraEventTypeFiltersForUser;
            _initialTimeFilter = typesPageParameters.TimeFilterInitialValue;
            CanEnterMessage = typesPageParameters.CanEnterMessage;
        }

        if (_initialCameraEventsFilter != null)
        {
            _cameraEventsFilter.Copy(_initialCameraEventsFilter);
        }
    }

    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);

        // Navigating back to this page from another page
        if (parameters.IsNavigatingBack)
        {
            // OnNavigatedFrom detached the handler when another page, such as the entity browser,
            // was opened on top. It is re-attached only on back-navigation, because
            // InitializeAsync already attaches it on first arrival and a second attachment would
            // deliver each change twice.
            _cameraEventsFilter.PropertyChanged += OnCameraEventsReportFiltersPropertyChanged;
        }
    }

    public override async Task OnNavigatedFrom()
    {
        await base.OnNavigatedFrom();
        _cameraEventsFilter.PropertyChanged -= OnCameraEventsReportFiltersPropertyChanged;
    }

    protected override void Destroy(bool destroying)
    {
        base.Destroy(destroying);

        if (destroying)
        {
            // Removing a handler that is no longer attached has no effect, so detaching here after
            // OnNavigatedFrom is harmless.
            _cameraEventsFilter.PropertyChanged -= OnCameraEventsReportFiltersPropertyChanged;
        }
    }

    private void OnCameraEventsReportFiltersPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // For example, a SelectedCameras change raises SelectedCamerasText and then
        // SelectedCameras, since this view model exposes properties with the filter's own names.
        switch (e.PropertyName)
        {
            case nameof(CameraEventTypeFilters):
                RaisePropertyChanged(nameof(SelectedEventsText));
                break;

            case nameof(SelectedCameras):
                RaisePropertyChanged(nameof(SelectedCamerasText));
                break;

            default:
                break;
        }

        RaisePropertyChanged(e.PropertyName);
    }

    private void OnCancelCommandExecute()
    {
        try
        {
            IsBusy = true;
            // TrySetResult returns false rather than throwing if the task is already complete, so
            // a repeated tap does nothing.
            _taskCompletion.TrySetResult(new CameraEventsReportFiltersResult(_initialCameraEventsFilter, _initialTimeFilter));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while navigating back from filter page");
        }
        finally
        {
            IsBusy = false;
        }
    }

    private void OnDoneCommandExecute()
    {
        try
        {
            IsBusy = true;
            // TimeFilterSelection is assigned from outside this class; its Result is taken at the
            // moment Done runs.
            _taskCompletion.TrySetResult(new CameraEventsReportFiltersResult(_cameraEventsFilter, TimeFilterSelection.Result));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while navigating back from filter page");
        }
        finally
        {
            IsBusy = false;
        }
    }

    private void OnResetDefaultCommandExecute()
    {
        // A fresh filter narrowed to the user's available event types becomes the working values,
        // and the time selection is reset alongside it.
        _cameraEventsFilter.Copy(new CameraEventsFilter().FilterOnlyAvailableCameraEventTypeForUser(_availableCameraEventTypeFiltersForUser));
        TimeFilterSelection.ResetToDefaultValues();
    }

    private async Task ExecuteSelectedCamerasCommandAsync()
    {
        // The allowed templates serve as both the default and the multi-selectable entity types in
        // the browser.
        HashSet<string> entityTypeTemplates = _allowedEntityTypeService.RetrieveFrom(EntityTypeTemplateHelper.CameraEventFilterEntityTypeTemplate).ToHashSet();
        EntityBrowserSelectionParameters selectCamerasParameters = new EntityBrowserSelectionParameters()
        {
            SelectedEntityTypes = _videoPersistentSettings.CameraEventsReportEntityTypesFilter,
            ShowOfflineEntities = _videoPersistentSettings.CameraEventsReportShowOfflineEntities && CanShowOfflineEntities,
            InitialSelection = _cameraEventsFilter.SelectedCameraContainerEntities.ToHashSet(),
            DefaultEntityTypes = entityTypeTemplates,
            MultiSelectableEntityTypes = entityTypeTemplates,
            StartFromRootAreaEntityKey = LastRootAreaEntityKey,
            SaveToRootAreaEntityKey = LastRootAreaEntityKey,
        };
        var selectCamerasResult = await NavigationService.NavigateAsyncWithResult(Pages.EntityBrowserSelection.Id, selectCamerasParameters, true);
        var selectCamerasResultArgs = selectCamerasResult.Result;
        // A null result leaves the filter and the persisted settings untouched.
        if (selectCamerasResultArgs != null)
        {
            // The browser's type and offline choices are persisted even when no entities come
            // back.
            _videoPersistentSettings.CameraEventsReportEntityTypesFilter = selectCamerasResultArgs.FilterSelectedEntityType;
            _videoPersistentSettings.CameraEventsReportShowOfflineEntities = selectCamerasResultArgs.FilterShowOfflineEntities;

            if (selectCamerasResultArgs.Entities is not null)
            {
                var cameras = await _cameraExtractorService.ExtractCamerasAsync(selectCamerasResultArgs.Entities);

                if (cameras is not null)
                {
                    // When extraction returns null, SelectedCameras keeps its previous value, and
                    // the empty check below tests that value.
                    SelectedCameras = new ObservableCollection<Guid>(cameras.Select(i => i.Id));
                }

                // We show a toast saying that it cannot be empty.
                if (!SelectedCameras.Any())
                {
                    _toastMessageService.DisplayShortToast(ResourcesProvider.GetString("STE_LABEL_NO_CAMERAS_FOUND"));
                }
                else
                {
                    // The container ids become the browser's InitialSelection the next time it
                    // opens; they are stored only when at least one camera was found.
                    _cameraEventsFilter.SelectedCameraContainerEntities = selectCamerasResultArgs.Entities.Select(ent => ent.Id).ToHashSet();
                }
            }
        }
    }

    private async Task ExecuteSelectedEventsCommandAsync()
    {
        // The dialog starts from the current event types, and its result replaces the whole set.
        // Assigning the property fires the filter handler, which refreshes SelectedEventsText.
        await _valueSelectionService.Title(ResourcesProvider.GetString("STR_EVENTS"))
           .WithSelectionMode(SelectionModeFlags.Multiple)
           .WithValueSelectionFactory<CameraEventTypeFilter>((builder) => builder
               .UseDisplayNameConverter(new CameraEventTypeToStringConverter())
               .SelectFrom(_availableCameraEventTypeFiltersForUser)
               .WithInitialSelection(CameraEventTypeFilters))
           .RunWithEnumerableResult((filterResult)
               =>
           {
               CameraEventTypeFilters = filterResult.ToHashSet();
           });
    }

    private string GenerateCamerasText()
    {
        var selectedText = string.Empty;

        // A null or empty list shows the required label. For example, three cameras give
        // STR_X_SELECTED formatted with 3.
        if (SelectedCameras is null || !SelectedCameras.Any())
        {
            selectedText = ResourcesProvider.GetString("STE_LABEL_REQUIRED");
        }
        else if (SelectedCameras.Any())
        {
            selectedText = string.Format(ResourcesProvider.GetString("STR_X_SELECTED"), SelectedCameras.Count);
        }

        return selectedText;
    }

    private string GenerateEventsText()
    {
        var selectedText = string.Empty;
        //All possible values were selected or none were selected, then we need to display "All"
        if (CameraEventTypeFilters is null || CameraEventTypeFilters.Count == 0 || CameraEventTypeFilters?.Count == Enum.GetValues<CameraEventTypeFilter>().Length)
        {
            // For example, with N enum values, choosing all N shows "All", the same as choosing
            // none.
            selectedText = ResourcesProvider.GetString("STR_ALL");
        }
        else if (CameraEventTypeFilters.Any())
        {
            // Otherwise each selected type is converted to display text and joined with ", ", in
            // the set's enumeration order.
            var cameraEventConverter = new CameraEventTypeToStringConverter();
            selectedText = string.Join(", ", CameraEventTypeFilters.Select(filter => cameraEventConverter.Convert(filter)));
        }

        return selectedText;
    }
}
