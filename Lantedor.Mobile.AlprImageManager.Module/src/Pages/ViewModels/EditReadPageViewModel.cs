/*
 * View model for a page that edits a plate read's number and state. InitializeAsync takes the
 * ParkingInfoModel and a TaskCompletionSource from EditReadNavigationParameters. The
 * CurrentPlateNumber and CurrentState setters record original values in the read's EditedFields
 * dictionary and drop an entry again when the new value is blank or equals the original, so
 * SaveChangesCommand is enabled only while a real edit exists. Saving copies the edited values
 * into the read, runs the model's NewReadCommand and completes the task with the model.
 * Cancelling, including the Android back button, clears EditedFields and completes the task
 * without touching the read's values.
 */
using System.Windows.Input;
using Lantedor.Client.Extensions;
using SearchableDropdownPopup = Lantedor.Mobile.AlprImageManager.Components.Popups.SearchableDropdownPopup;
using Lantedor.Mobile.AlprImageManager.Data.Models;
using Lantedor.Mobile.AlprImageManager.Resources;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AlprImageManager.Pages.ViewModels
{
    public sealed class EditReadPageViewModel : PageViewModelBase
    {
        #region Private Fields

        private readonly ILogger<EditReadPageViewModel> _logger;
        /// <summary>
        /// Makes the check, add and remove steps on EditedFields run as one unit in both setters.
        /// </summary>
        private readonly Object _editedFieldsLock = new();
        private readonly IResourcesProviderService _resourcesProvider;
        private readonly INavigationService _navigationService;
        private string _currentPlateNumber;
        private string _currentState;
        private ParkingInfoModel? _plateReadModel;
        private TaskCompletionSource<ParkingInfoModel?>? _taskCompletionSource;

        #endregion

        #region Constructors

        public EditReadPageViewModel(
            INavigationService navigationService,
            IResourcesProviderService resourcesProviderService,
            ILogger<EditReadPageViewModel> logger,
            ICommandBuilder commandBuilder)
            : base(navigationService, commandBuilder)
        {
            _logger = logger.ThrowIfNull();
            _resourcesProvider = resourcesProviderService.ThrowIfNull();
            _navigationService = navigationService.ThrowIfNull();
            _currentState = string.Empty;
            _currentPlateNumber = string.Empty;

            SaveChangesCommand = CreateCommandThatObserveAndChangeIsBusy(ExecuteSaveChanges, CanSaveChanges);
            OpenStateDropdownPopup = CreateCommandThatObserveAndChangeIsBusy(ExecuteOpenStateDropdownPopupAsync);
            CancelEditCommand = CreateCommandThatObserveAndChangeIsBusy(ExecuteCancelEdit);
        }

        #endregion

        #region Properties

        public IActionCommand SaveChangesCommand { get; }
        public ICommand OpenStateDropdownPopup { get; }
        public ICommand CancelEditCommand { get; }

        public ParkingInfoModel? PlateReadModel
        {
            get => _plateReadModel;
            private set => SetProperty(ref _plateReadModel, value);
        }

        public string CurrentState
        {
            get => _currentState;
            set
            {
                // Before InitializeAsync supplies a model, assignments are ignored and the field
                // keeps its old value.
                if (PlateReadModel is null)
                {
                    return;
                }

                lock (_editedFieldsLock)
                {
                    // The read's current PlateState is stored as the original the first time, and
                    // ReadInfo is not changed until save, so re-adding after a removal stores the
                    // same original. Example: original "CA", set "NV" keeps {"PlateState": "CA"};
                    // setting "CA" again removes the entry.
                    if (!PlateReadModel.ReadInfo.EditedFields.ContainsKey("PlateState"))
                    {
                        PlateReadModel.ReadInfo.EditedFields.Add("PlateState", PlateReadModel.ReadInfo.PlateState);
                    }

                    // A blank value counts as no edit, so saving can never clear the state.
                    if (string.IsNullOrWhiteSpace(value) || PlateReadModel.ReadInfo.EditedFields["PlateState"] == value)
                    {
                        PlateReadModel.ReadInfo.EditedFields.Remove("PlateState");
                    }
                }
                
                // The field takes the value even when it is blank or matches the original; only
                // EditedFields decides whether saving is possible.
                SetProperty(ref _currentState, value);
                // Re-evaluates CanSaveChanges after every change to EditedFields.
                SaveChangesCommand.RaiseCanExecuteChanged();
            }
        }

        public string CurrentPlateNumber
        {
            get => _currentPlateNumber;
            set
            {
                if (PlateReadModel is null)
                {
                    return;
                }

                lock (_editedFieldsLock)
                {
                    // Same tracking as CurrentState, under the "PlateNumber" key.
                    if (!PlateReadModel.ReadInfo.EditedFields.ContainsKey("PlateNumber"))
                    {
                        PlateReadModel.ReadInfo.EditedFields.Add("PlateNumber", PlateReadModel.ReadInfo.PlateNumber);
                    }

                    if (string.IsNullOrWhiteSpace(value) || PlateReadModel.ReadInfo.EditedFields["PlateNumber"] == value)
                    {
                        PlateReadModel.ReadInfo.EditedFields.Remove("PlateNumber");
                    }
                }

                SetProperty(ref _currentPlateNumber, value);
                SaveChangesCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region AsyncLoading
        /// <inheritdoc/>
        public override async Task InitializeAsync(NavigationParameters? parameters)
        {
            await base.InitializeAsync(parameters);

            try
            {
                // Any other parameter type leaves PlateReadModel null, which turns the setters and
                // save into no-ops.
                if (parameters is EditReadNavigationParameters plateEditParameters)
                {
                    PlateReadModel = plateEditParameters.ParkingInfoModel;
                    _taskCompletionSource = plateEditParameters.TaskCompletion;
                }
            }
            catch (Exception e)
            {
                _logger.LogError("An error has occurred while initializing data on editing page for read with ID: {readId} and plate: {plateNumber}, {message}",
                    PlateReadModel?.ReadInfo.ReadId, PlateReadModel?.ReadInfo.PlateNumber, e.Message);
                throw;
            }
        }

        public override bool OnAndroidBackButtonPressed()
        {
            // Completes the caller's pending result before the base class handles the back
            // navigation.
            ExecuteCancelEdit();
            return base.OnAndroidBackButtonPressed();
        }

        #endregion

        #region ICommandMethods

        private async Task ExecuteOpenStateDropdownPopupAsync()
        {
            PlateState newState = null!;
            try
            {
                List<object> convertedSourceItems = new();
                IList<PlateState> plateStates = ResourcesConstant.GlobalPlateStates.PlateStates;

                convertedSourceItems.AddRange(plateStates);
                // The popup receives a localized title, falling back to empty when the resource is
                // missing, and the global plate states as plain objects.
                SearchableDropdownPopup.SearchableDropdownPopupParameters parameters = new(_resourcesProvider.GetString("STE_LABEL_PLATESTATE_SELECTION_TITLE") ?? string.Empty, convertedSourceItems, string.Empty);

                // The result pair says whether a choice was made and which item was chosen.
                INavigationResult<(bool, object?)> navigationResult = await _navigationService.NavigateAsyncWithResult<(bool, object?)>(Pages.SearchableDropDownPopup.Id, parameters, true);

                (bool updated, object? selectedStateObj) = navigationResult.Result;
                if (updated && selectedStateObj is PlateState stateItem)
                {
                    newState = stateItem;
                    // Goes through the CurrentState setter rather than the field, so EditedFields
                    // and the save command's state are updated.
                    CurrentState = newState.AreaCode;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error has occurred while opening the plate state dropdown: {message}", ex.Message);
                throw;
            }
        }

        private void ExecuteCancelEdit()
        {
            // Discarding the entries means the returned model no longer carries pending edits.
            PlateReadModel?.ReadInfo.EditedFields.Clear();
            // TrySetResult ignores a second completion, such as a back press after a save, instead
            // of throwing.
            _taskCompletionSource?.TrySetResult(PlateReadModel);
        }

        private bool CanSaveChanges()
        {
            // True only while at least one field differs from its original and is not blank.
            return PlateReadModel is not null &&
                PlateReadModel.ReadInfo.EditedFields.Any();
        }

        private void ExecuteSaveChanges()
        {
            if (PlateReadModel is null)
            {
                return;
            }
            if (PlateReadModel.ReadInfo.EditedFields.Any())
            {
                if (PlateReadModel.ReadInfo.EditedFields.ContainsKey("PlateNumber"))
                {
                    // Only fields with an entry are copied, so an unedited field keeps its value.
                    // EditedFields still holds the originals after saving.
                    PlateReadModel.ReadInfo.PlateNumber = CurrentPlateNumber;
                }
                if (PlateReadModel.ReadInfo.EditedFields.ContainsKey("PlateState"))
                {
                    PlateReadModel.ReadInfo.PlateState = CurrentState;
                }
                // NewReadCommand runs before the caller's task completes, so the caller resumes
                // after it.
                PlateReadModel?.NewReadCommand?.Execute(null);
                _taskCompletionSource?.TrySetResult(PlateReadModel);
            }
        }

        #endregion

    }
}
