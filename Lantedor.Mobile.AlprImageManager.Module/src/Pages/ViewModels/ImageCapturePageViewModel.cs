/*
 * Drives a camera page that sends a captured image, tagged with the chosen parking permit, to the
 * parking service and shows the result in a drawer where the read can be accepted, rejected or
 * edited. TakePictureCommand either opens the permit drawer, when no permit is chosen yet, or
 * publishes the shutter event. A captured image then arrives through ImageCapturedCommand, is sent
 * with the permit id to TryGetParkingInfoAsync, and a successful result is converted by
 * UpdateCurrentParkingInfo into LatestParkingInfoModel, which carries this view model's accept,
 * reject, edit and new-read commands. LatestParkingInfoModel and WorkflowState are the shared
 * state: CanCloseDelegate refuses to close the drawer while both mark a read as awaiting approval,
 * and ForceCloseDrawer clears that state. DrawerViewModel must be assigned before any drawer can
 * open, and the chosen permit persists in session data under a fixed key.
 */
using Lantedor.Client.Extensions;
using Lantedor.Client;
using Lantedor.Mobile.AlprImageManager.Data.Converters;
using Lantedor.Mobile.AlprImageManager.Data.Converters.Interfaces;
using Lantedor.Mobile.AlprImageManager.Data.Domain;
using Lantedor.Mobile.AlprImageManager.Data.Models;
using Lantedor.Mobile.AlprImageManager.Services.Parking.Interfaces;
using Lantedor.Mobile.AlprImageManager.Services.Read.Interfaces;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Components.Camera;
using Lantedor.Mobile.UI.Event;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using API = Lantedor.Mobile.AlprImageManager.Data.API;

namespace Lantedor.Mobile.AlprImageManager.Pages.ViewModels
{
    public sealed class ImageCapturePageViewModel : PageViewModelBase
    {
        /// <summary>
        /// Fixed session-data key for the chosen permit. The constructor and OnAppearing load under
        /// it and ChangeSelectedPermit saves under it, so a choice outlives this instance.
        /// </summary>
        private static readonly Guid SelectedPermitId = new Guid("E1826E07-FF65-4514-9433-FBAAF810DBC7");

        /// <summary>
        /// Sentinel meaning "no permit chosen", returned as the default when session data holds
        /// nothing under the key. Its Restriction type is what the permit drawer preselects while
        /// nothing has been chosen.
        /// </summary>
        internal static readonly ParkingPermitModel EmptyParkingPermit = new ParkingPermitModel(string.Empty, ResourcesProvider.GetString("STE_BUTTON_ALPR_IMAGE_MANAGER_ZONE_SELECTION") ?? string.Empty, API.ParkingPermitType.Restriction);

        private readonly ICameraService _cameraService;

        private readonly ICommandBuilder _commandBuilder;

        private readonly IDeviceInfoService _deviceInfoService;

        private readonly ExecuteShutterEvent _executeShutterEvent;

        private readonly IToastMessageService _toastMessageService;

        private readonly IFeatureFlagService _featureFlagService;

        private readonly IResourcesProviderService _resourcesProvider;

        private readonly ILogger<ImageCapturePageViewModel> _logger;

        private readonly INavigationService _navigationService;

        private readonly IParkingService _parkingService;

        private readonly IReadService _readService;

        private readonly IConverter<API.ParkingInfo, ParkingInfoModel> _parkingInfoToModelConverter;

        private readonly IConverter<API.ReadInfo, ReadInfoModel> _readInfoToModelConverter;

        private readonly Workspace.Services.ISessionData _sessionData;

        /// <summary>
        /// Each drawer open assigns a new list here rather than mutating the current one, so the
        /// reference changes and SetProperty sees a new value.
        /// </summary>
        private List<object> _drawerManagedItems;

        /// <summary>
        /// Assigned from outside. Every permit and result drawer needs it, and when it is null
        /// those methods return without showing anything.
        /// </summary>
        private Interfaces.IDrawerViewModel? _drawerViewModel;

        private CameraFlashMode _flashMode;

        /// <summary>
        /// WaitingForApproval here, together with a non-null LatestParkingInfoModel, makes
        /// CanCloseDelegate refuse to close the drawer. ForceCloseDrawer sets it back to None.
        /// </summary>
        private EnforcementState? _enforcementState;

        private bool _hasCameraPermission;

        private bool _isCameraAvailable;

        /// <summary>
        /// Only the initial value is set in this class: busy, unavailable and without permission
        /// until something outside sets the public properties.
        /// </summary>
        private bool _isCameraBusy;

        /// <summary>
        /// Set to false only in OnNavigatedTo, on iOS, when a camera that was not closed had to be
        /// stopped. OnAppearing then replaces the page.
        /// </summary>
        private bool _isCameraResourceReleased;

        /// <summary>
        /// While true, TakePictureCommand opens the permit drawer instead of firing the shutter.
        /// ChangeSelectedPermit clears it.
        /// </summary>
        private bool _mustSelectParkingPermit;

        /// <summary>
        /// True only during service calls for a capture or an edited read, and bound through the
        /// public property.
        /// </summary>
        private bool _waitingForPictureResults;

        /// <summary>
        /// The read shown in the result drawer. It is null when no read is pending, and accept,
        /// reject and new-read all clear it.
        /// </summary>
        private ParkingInfoModel? _latestParkingInfoModel;

        private ParkingPermitModel _selectedParkingPermit;

        /// <summary>
        /// Queried on each access, so a flag change applies to the next result drawer.
        /// </summary>
        private bool IsEditReadWorkflowEnabled => _featureFlagService.IsFlagEnabled(FeatureFlags.EditReadWorkflow);

        /// <summary>
        /// Null until DrawerViewModel is first assigned a non-null value. Each new result model
        /// receives it so its new-read button closes the drawer.
        /// </summary>
        private ICommand? NewReadCommand { get; set; }

        public ImageCapturePageViewModel(
            INavigationService navigationService,
            IParkingService parkingService,
            IReadService readService,
            IDeviceInfoService deviceInfoService,
            Workspace.Services.ISessionData sessionData,
            IResourcesProviderService resourcesProviderService,
            ParkingInfoDataToModelConverter parkingInfoDataToModelConverter,
            ReadInfoDataToModelConverter readToReadResultConverter,
            ILogger<ImageCapturePageViewModel> logger,
            IToastMessageService toastMessageService,
            IFeatureFlagService featureFlagService,
            ExecuteShutterEvent executeShutterEvent,
            ICameraService cameraService,
            ICommandBuilder commandBuilder)
            : base(navigationService, commandBuilder)
        {
            _parkingInfoToModelConverter = parkingInfoDataToModelConverter.ThrowIfNull();
            _readInfoToModelConverter = readToReadResultConverter.ThrowIfNull();
            _toastMessageService = toastMessageService.ThrowIfNull();
            _navigationService = navigationService.ThrowIfNull();
            _featureFlagService = featureFlagService.ThrowIfNull();
            _cameraService = cameraService.ThrowIfNull();
            _logger = logger.ThrowIfNull();
            _resourcesProvider = resourcesProviderService.ThrowIfNull();
            _sessionData = sessionData.ThrowIfNull();
            _parkingService = parkingService.ThrowIfNull();
            _readService = readService.ThrowIfNull();
            _deviceInfoService = deviceInfoService.ThrowIfNull();
            _executeShutterEvent = executeShutterEvent.ThrowIfNull();
            _commandBuilder = commandBuilder.ThrowIfNull();

            // Restores a permit chosen in an earlier instance, or gets the sentinel when none was
            // saved.
            _selectedParkingPermit = _sessionData.Load(SelectedPermitId, defaultValue: EmptyParkingPermit);
            // When the loaded permit equals the sentinel, the first shutter press must go through
            // permit selection.
            _mustSelectParkingPermit = _selectedParkingPermit == EmptyParkingPermit;
            _flashMode = CameraFlashMode.Off;
            _enforcementState = EnforcementState.None;
            _drawerManagedItems = new List<object>();
            _hasCameraPermission = false;
            // The camera starts busy and unavailable, and its resource counts as released so
            // OnAppearing does not replace the page on first show.
            _isCameraBusy = true;
            _isCameraAvailable = false;
            _isCameraResourceReleased = true;
            _waitingForPictureResults = false;

            // Built directly with a guard that refuses while IsBusy. Every other command goes
            // through the base-class helper.
            ImageCapturedCommand = commandBuilder.Build<ImageCapturedEventArgs>(ExecuteImageCapturedAsync, CanExecuteCommand);
            ToggleFlashCommand = CreateCommandThatObserveAndChangeIsBusy(ExecuteToggleTorch);
            TakePictureCommand = CreateCommandThatObserveAndChangeIsBusy(ExecuteTakePictureAsync);
            OpenParkingPermitsDrawerCommand = CreateCommandThatObserveAndChangeIsBusy(ExecuteOpenParkingPermitsDrawerAsync);
            OpenReadHistoryCommand = CreateCommandThatObserveAndChangeIsBusy(ExecuteOpenReadHistoryAsync);
            AcceptReadCommand = CreateCommandThatObserveAndChangeIsBusy(ExecuteAcceptReadAsync);
            RejectReadCommand = CreateCommandThatObserveAndChangeIsBusy(ExecuteRejectReadAsync);
            OpenEditReadPageCommand = CreateCommandThatObserveAndChangeIsBusy(ExecuteOpenEditReadPageAsync);
        }

        public ICommand ToggleFlashCommand { get; }

        public IAsyncCommand OpenParkingPermitsDrawerCommand { get; }

        public IAsyncCommand TakePictureCommand { get; }

        public IAsyncCommand OpenReadHistoryCommand { get; }

        public IAsyncCommand<ImageCapturedEventArgs> ImageCapturedCommand { get; }

        public IAsyncCommand OpenEditReadPageCommand { get; }

        public IAsyncCommand AcceptReadCommand { get; }

        public IAsyncCommand RejectReadCommand { get; }

        public Interfaces.IDrawerViewModel? DrawerViewModel
        {
            get => _drawerViewModel;
            // The callback runs after the value changes and hooks the new drawer's close check. It
            // also rebuilds NewReadCommand so it targets ForceCloseDrawer.
            set => SetProperty(ref _drawerViewModel, value, () =>
            {
                if (_drawerViewModel is not null)
                {
                    _drawerViewModel.CanCloseDelegate += CanCloseDelegate;

                    NewReadCommand = _commandBuilder.Build(ForceCloseDrawer);
                }
            });
        }

        public EnforcementState? WorkflowState
        {
            get => _enforcementState;
            set => SetProperty(ref _enforcementState, value);
        }

        public List<object> DrawerManagedItems
        {
            get => _drawerManagedItems;
            set => SetProperty(ref _drawerManagedItems, value);
        }

        public CameraFlashMode FlashMode
        {
            get => _flashMode;
            set => SetProperty(ref _flashMode, value);
        }

        public ParkingPermitModel SelectedParkingPermit
        {
            get => _selectedParkingPermit;
            set => SetProperty(ref _selectedParkingPermit, value);
        }

        public ParkingInfoModel? LatestParkingInfoModel
        {
            get => _latestParkingInfoModel;
            set => SetProperty(ref _latestParkingInfoModel, value);
        }

        public bool MustSelectParkingPermit
        {
            get => _mustSelectParkingPermit;
            set => SetProperty(ref _mustSelectParkingPermit, value);
        }

        public bool WaitingForPictureResults
        {
            get => _waitingForPictureResults;
            set => SetProperty(ref _waitingForPictureResults, value);
        }

        public bool HasCameraPermission
        {
            get => _hasCameraPermission;
            set => SetProperty(ref _hasCameraPermission, value);
        }

        public bool IsCameraBusy
        {
            get => _isCameraBusy;
            set => SetProperty(ref _isCameraBusy, value);
        }

        public bool IsCameraAvailable
        {
            get => _isCameraAvailable;
            set => SetProperty(ref _isCameraAvailable, value);
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Reloaded on every appearance so the bound permit matches what session data currently
            // holds.
            SelectedParkingPermit = _sessionData.Load(SelectedPermitId, defaultValue: EmptyParkingPermit);

            // Set false by OnNavigatedTo on iOS. The page then navigates to AlprImageManager with
            // a Replace navigation and discards the returned task.
            if (!_isCameraResourceReleased)
            {
                _ = NavigationService.NavigateAsync(Pages.AlprImageManager.Id, null, false, false, Lantedor.Mobile.Core.Services.NavigationType.Replace);
            }
        }

        public override Task OnNavigatedTo(NavigationParameters? parameters)
        {
            // A camera still open when this page is navigated to is stopped first.
            if (_cameraService.State != CameraState.Closed)
            {
                _cameraService.StopCameraCapture();

                // Only iOS marks the resource as unreleased. Other platforms never trigger the
                // page replacement in OnAppearing.
                if (_deviceInfoService.DeviceOS == DeviceOS.iOS)
                {
                    _isCameraResourceReleased = false;
                }
            }

            return base.OnNavigatedTo(parameters);
        }

        private bool CanExecuteCommand(ImageCapturedEventArgs e)
        {
            return !IsBusy;
        }

        private async Task ExecuteImageCapturedAsync(ImageCapturedEventArgs? e)
        {
            // Null arguments or null image data end the capture without a service call and without
            // changing state.
            if (e?.ImageData == null)
            {
                return;
            }

            // A missing rotation is treated as 0, so the image is passed unrotated.
            var deviceRotation = e.Rotation ?? 0f;

            var imageData = new ImageData(e.ImageData, deviceRotation);

            WaitingForPictureResults = true;

            // The permit's Id is sent with the image. While nothing is chosen that is the
            // sentinel's empty id, but TakePicture opens selection instead of the shutter in that
            // case.
            var (wasSuccessful, parkingInfo) = await _parkingService.TryGetParkingInfoAsync(SelectedParkingPermit.Id, imageData);

            WaitingForPictureResults = false;

            // A failed lookup shows no drawer and leaves any previous LatestParkingInfoModel
            // untouched.
            if (!wasSuccessful)
            {
                return;
            }

            await ExecuteOpenResultDrawerAsync(imageData, parkingInfo);
        }

        private void ExecuteToggleTorch()
        {
            // Cycles Off → On → Auto → Off. Any other value also falls back to Off.
            FlashMode = FlashMode switch
            {
                CameraFlashMode.Off => CameraFlashMode.On,
                CameraFlashMode.On => CameraFlashMode.Auto,
                _ => CameraFlashMode.Off
            };
        }

        private async Task ExecuteOpenReadHistoryAsync()
        {
            try
            {
                await _navigationService.NavigateAsync(Pages.ReadHistory.Id);
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so the failure still reaches the command's caller, unlike
                // the take-picture and accept/reject handlers, which swallow it.
                _logger.LogError(ex, "An error has occurred while opening the Read History page: {message}", ex.Message);
                throw;
            }
        }

        private async Task ExecuteTakePictureAsync()
        {
            try
            {
                // With no permit chosen, the shutter is not fired at all and the permit drawer
                // opens instead.
                if (MustSelectParkingPermit)
                {
                    await ExecuteOpenParkingPermitsDrawerAsync();
                }
                else
                {
                    _executeShutterEvent.Publish(false);
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed, so a failed permit fetch or shutter publish leaves the
                // page usable.
                _logger.LogError(ex, "An error has occurred taking a picture: {message}", ex.Message);
            }
        }

        private async Task ExecuteOpenParkingPermitsDrawerAsync()
        {
            var (wasSuccessful, parkingPermits) = await _parkingService.TryGetParkingPermitsAsync();
            if (!wasSuccessful)
            {
                return;
            }

            // Every permit built into the group calls ChangeSelectedPermit when picked. That is
            // the only path that saves a new permit here.
            var parkingPermitsGroupModel = ParkingPermitsGroupModel.FromParkingPermitsData(parkingPermits, parkingPermitModel => ChangeSelectedPermit(parkingPermitModel));

            // Preselection goes by permit type, not id. With nothing chosen, the sentinel's
            // Restriction type is preselected.
            var parkingPermitSelection = new ParkingPermitSelectionModel(parkingPermitsGroupModel, selectedParkingPermit: SelectedParkingPermit.Type);

            // Without a drawer view model, the permits are fetched but never shown.
            if (DrawerViewModel is not null)
            {
                DrawerManagedItems = new List<object>
                {
                    parkingPermitSelection
                };

                // The page Id is parsed as a Guid string, so it must be in valid Guid format or
                // the Guid constructor throws a FormatException.
                await DrawerViewModel.SetRequestedAsync(DrawerManagedItems, new Guid(Pages.PermitSelectionDrawer.Id));
            }
        }

        private async Task ExecuteOpenResultDrawerAsync(ImageData imageData, API.ParkingInfo? parkingInfo)
        {
            // With no drawer, the result is dropped before conversion and LatestParkingInfoModel
            // keeps its old value.
            if (DrawerViewModel is null)
            {
                return;
            }

            // The captured image is passed so the drawer shows the on-device picture instead of
            // the one the converter produced.
            UpdateCurrentParkingInfo(parkingInfo, imageData);

            // Null here means the result was null or conversion returned null, so no drawer opens.
            if (LatestParkingInfoModel is null)
            {
                return;
            }

            // Only with the flag on does the read become blocking. Otherwise WorkflowState stays
            // as it was and the drawer closes freely.
            if (IsEditReadWorkflowEnabled)
            {
                WorkflowState = EnforcementState.WaitingForApproval;
            }

            DrawerManagedItems = new List<object> { LatestParkingInfoModel };

            await DrawerViewModel.SetRequestedAsync(DrawerManagedItems, new Guid(Pages.PlateReadResultDrawer.Id));
        }

        private async Task ExecuteRejectReadAsync()
        {
            try
            {
                if (LatestParkingInfoModel is not null)
                {
                    var wasSuccessful = await _readService.TryDeleteReadAsync(LatestParkingInfoModel.ReadInfo.ReadId);

                    if (!wasSuccessful)
                    {
                        // A failed delete is only logged. The read is still cleared and the drawer
                        // closed, so the user cannot retry it from here.
                        _logger.LogWarning("Failed to delete read with ID: {readId} and plate: {plateNumber}", LatestParkingInfoModel?.ReadInfo.ReadId, LatestParkingInfoModel?.ReadInfo.PlateNumber);
                    }

                    // Clearing the model before ForceCloseDrawer means neither condition in
                    // CanCloseDelegate can still hold when the drawer is reset.
                    UpdateCurrentParkingInfo(null);
                    ForceCloseDrawer();
                }
                else
                {
                    // With no read to reject, only the workflow state is reset and the drawer is
                    // left as it is.
                    WorkflowState = EnforcementState.None;
                }
            }
            catch (Exception ex)
            {
                // On an exception, the model and workflow state stay as they were, so the drawer
                // remains blocked for a retry.
                _logger.LogError("Failed to reject read with ID: {readID} and plate: {plateNumber}, {message}", LatestParkingInfoModel?.ReadInfo.ReadId, LatestParkingInfoModel?.ReadInfo.PlateNumber, ex.Message);
            }
        }

        public async Task ExecuteAcceptReadAsync()
        {
            try
            {
                if (LatestParkingInfoModel is not null)
                {
                    // The bound model is converted back to API data, so any changes made to it are
                    // what gets enforced.
                    var parkingInfo = _parkingInfoToModelConverter.ToData(LatestParkingInfoModel);
                    var wasSuccessful = await _readService.TryEnforceReadAsync(parkingInfo);

                    if (!wasSuccessful)
                    {
                        // A failed enforcement is logged, then treated like success: the read is
                        // cleared and the drawer closed.
                        _logger.LogWarning("Failed to accept read with ID: {readId} and plate: {plateNumber}", LatestParkingInfoModel?.ReadInfo.ReadId, LatestParkingInfoModel?.ReadInfo.PlateNumber);
                    }

                    UpdateCurrentParkingInfo(null);
                    ForceCloseDrawer();
                }
                else
                {
                    WorkflowState = EnforcementState.None;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("Failed to accept read with ID: {readID} and plate: {plateNumber}, {message}", LatestParkingInfoModel?.ReadInfo.ReadId, LatestParkingInfoModel?.ReadInfo.PlateNumber, ex.Message);
            }
        }

        private void ChangeSelectedPermit(ParkingPermitModel newParkingPermitModel)
        {
            // The save result is discarded, and the in-memory permit changes even if saving
            // failed.
            _ = _sessionData.Save(SelectedPermitId, newParkingPermitModel);

            SelectedParkingPermit = newParkingPermitModel;
            // The next shutter press now fires the camera instead of reopening selection.
            MustSelectParkingPermit = false;
        }

        private async Task ExecuteOpenEditReadPageAsync()
        {
            if (DrawerViewModel is null || LatestParkingInfoModel is null)
            {
                return;
            }

            try
            {
                var parameters = new EditReadNavigationParameters(LatestParkingInfoModel);

                // Awaits the edit page's returned model. navigationResult.Result may be null when
                // nothing comes back.
                var navigationResult = await _navigationService.NavigateAsyncWithResult<ParkingInfoModel>(Pages.EditReadPage.Id, parameters);

                var editedRead = navigationResult.Result;

                // A null result, null ReadInfo or empty EditedFields means nothing was changed, so
                // the drawer stays as it was.
                if (editedRead?.ReadInfo?.EditedFields is { Count: > 0 })
                {
                    await ProcessEditedReadAsync(editedRead);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("Something went wrong while trying to open the edition page for read with ID: {readID} and plate: {plateNumber}, {message}", LatestParkingInfoModel?.ReadInfo.ReadId, LatestParkingInfoModel?.ReadInfo.PlateNumber, ex.Message);
            }
        }

        private async Task ProcessEditedReadAsync(ParkingInfoModel editedRead)
        {
            if (DrawerViewModel is null || LatestParkingInfoModel is null)
            {
                return;
            }

            try
            {
                // Create ReadInfo object with updated values of Plate Number and Plate State
                var currentReadInfo = _readInfoToModelConverter.ToData(LatestParkingInfoModel.ReadInfo);
                // The current read is copied with only the plate number and state taken from the
                // edit, and EditedFields is passed as originalValues.
                var requestedChanges = currentReadInfo.CopyWith(
                    editedRead.ReadInfo.PlateNumber,
                    editedRead.ReadInfo.PlateState,
                    originalValues: editedRead.ReadInfo.EditedFields);

                // Cleared again at the end of the method on every path that reaches the try,
                // including exceptions and failed updates.
                WaitingForPictureResults = true;

                // Update read
                var (updateWasSuccessful, updatedParkingInfo) = await _readService.TryUpdateReadAsync(requestedChanges);

                // A failed update changes nothing visible: the drawer keeps the old read and is
                // not reset.
                if (updateWasSuccessful)
                {
                    // The server's updated info replaces the model, keeping the edited image, and
                    // is then enforced. The enforcement result is ignored.
                    if (updatedParkingInfo is not null)
                    {
                        // Update Parking Info
                        UpdateCurrentParkingInfo(updatedParkingInfo, editedRead.Image);

                        // Enforce Read
                        await _readService.TryEnforceReadAsync(updatedParkingInfo);
                    }

                    // Open Read Drawer
                    WaitingForPictureResults = false;
                    // Resets WorkflowState to None before reopening the drawer, so the reopened
                    // read no longer blocks closing.
                    ForceCloseDrawer();

                    // If the update returned no info, this reopens the drawer with the unchanged
                    // earlier model.
                    if (LatestParkingInfoModel is not null)
                    {
                        DrawerManagedItems = new List<object> { LatestParkingInfoModel };
                        await DrawerViewModel.SetRequestedAsync(DrawerManagedItems, new Guid(Pages.PlateReadResultDrawer.Id));
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("Failed to process edited read for read with ID: {readID} and plate: {plateNumber}, {message}", editedRead.ReadInfo.ReadId, editedRead.ReadInfo.PlateNumber, ex.Message);
                // Any failure closes the drawer, so a half-updated read is not left open awaiting
                // approval.
                ForceCloseDrawer();
            }

            WaitingForPictureResults = false;
        }

        private void UpdateCurrentParkingInfo(API.ParkingInfo? parkingInfo, ImageData? image = null)
        {
            try
            {
                // Passing null clears the pending read. Accept, reject and the new-read path rely
                // on this.
                if (parkingInfo is null)
                {
                    LatestParkingInfoModel = null;
                    return;
                }

                // If FromData throws, the assignment never happens and the previous model stays in
                // place, because the catch only logs.
                LatestParkingInfoModel = _parkingInfoToModelConverter.FromData(parkingInfo);

                if (LatestParkingInfoModel is null)
                {
                    return;
                }

                // A passed image takes priority, for example the capture from the camera;
                // otherwise the converted model's own image is re-applied if present.
                var shownImage = image ?? LatestParkingInfoModel.Image;
                if (shownImage is not null)
                {
                    LatestParkingInfoModel.ReplaceImage(shownImage);
                }

                // Every caller that passes non-null info has already checked DrawerViewModel, so
                // NewReadCommand has been built by this point.
                LatestParkingInfoModel.NewReadCommand = NewReadCommand;
                LatestParkingInfoModel.AcceptReadCommand = AcceptReadCommand;
                LatestParkingInfoModel.DiscardReadCommand = RejectReadCommand;
                LatestParkingInfoModel.EditReadCommand = OpenEditReadPageCommand;
            }
            catch (Exception e)
            {
                _logger.LogError("Failed to update current read for read with ID: {readID} and plate: {plateNumber}, {message}", parkingInfo?.ReadInfo.ReadId, parkingInfo?.ReadInfo.PlateNumber, e.Message);
            }
        }

        private async Task<bool> CanCloseDelegate()
        {
            try
            {
                // Both conditions must hold. Without the EditReadWorkflow flag, WorkflowState
                // never becomes WaitingForApproval here, so closing is always allowed.
                if (LatestParkingInfoModel is not null &&
                    WorkflowState == EnforcementState.WaitingForApproval)
                {
                    _toastMessageService.DisplayShortToast(_resourcesProvider.GetString("STE_MESSAGE_ACCEPT_OR_DISCARD_READ"));
                    return false;
                }
            }
            catch (Exception ex)
            {
                // A failure while checking is logged and closing is allowed, so the drawer cannot
                // get stuck open.
                _logger.LogError("Failed to prevent drawer closing while in state {state}, {0}", WorkflowState, ex.Message);
            }

            return true;
        }

        private void ForceCloseDrawer()
        {
            // Set before ResetRequested so CanCloseDelegate no longer sees WaitingForApproval
            // during the reset.
            WorkflowState = EnforcementState.None;
            DrawerViewModel?.ResetRequested();
        }

        protected override void Destroy(bool destroying)
        {
            // Removes the handler added in the DrawerViewModel setter, so the drawer no longer
            // calls into this destroyed instance.
            if (_drawerViewModel is not null)
            {
                _drawerViewModel.CanCloseDelegate -= CanCloseDelegate;
            }

            base.Destroy(destroying);
        }
    }
}
