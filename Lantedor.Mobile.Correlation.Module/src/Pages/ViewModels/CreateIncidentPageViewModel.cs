/*
 * Backs the page that creates an incident: InitializeAsync reads the location and references from
 * CreateIncidentParameters and checks camera and attachment support, pictures are added to and
 * removed from Images, and SaveAsync creates the incident, uploads Images and goes back. IsBusy,
 * set for the whole save, and Location gate the save command.
 */
using System.Collections.ObjectModel;
using Lantedor.Client;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Medias;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Correlation.Pages.ViewModels;

/// <summary>
/// Creates an incident at the location the page was opened for, with a title, a description,
/// optionally the surrounding cameras, and the pictures taken on the device as attachments.
/// </summary>
public sealed class CreateIncidentPageViewModel : PageViewModelBase
{
    private readonly IIncidentService _incidentService;
    private readonly IPictureService _pictureService;
    private readonly IToastMessageService _toastMessageService;
    private readonly ILogger<CreateIncidentPageViewModel> _logger;

    private string _incidentTitle;
    private string _description;
    private bool _includeCameras;
    private bool _areAttachmentsAvailable;
    private bool _isSnapshotSupported;

    public CreateIncidentPageViewModel(INavigationService navigationService, IIncidentService incidentService, IPictureService pictureService,
        IToastMessageService toastMessageService, ILogger<CreateIncidentPageViewModel> logger, ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _incidentService = incidentService;
        _pictureService = pictureService;
        _toastMessageService = toastMessageService;
        _logger = logger;

        // The predicate reads IsBusy, which SaveAsync keeps true until it ends, so a save in
        // progress and a page opened without a location both disable saving.
        SaveCommand = CreateCommand(SaveAsync, () => Location != null && !IsBusy);
        TakePictureCommand = CreateCommand(TakePictureAsync);
        // Removes the exact ImageSource the view passes; one that is not in Images leaves the list
        // unchanged.
        RemoveAttachmentCommand = commandBuilder.Build<ImageSource>(image => Images.Remove(image));
    }

    public IAsyncCommand SaveCommand { get; }

    public IAsyncCommand TakePictureCommand { get; }

    public IActionCommand<ImageSource> RemoveAttachmentCommand { get; }

    public GeoCoordinate Location { get; private set; }

    public IList<Guid> References { get; private set; }

    public ObservableCollection<ImageSource> Images { get; } = new();

    public string IncidentTitle
    {
        get => _incidentTitle;
        set => SetProperty(ref _incidentTitle, value);
    }

    public string Description
    {
        get => _description;
        set => SetProperty(ref _description, value);
    }

    public bool IncludeCameras
    {
        get => _includeCameras;
        set => SetProperty(ref _includeCameras, value);
    }

    public bool AreAttachmentsAvailable
    {
        get => _areAttachmentsAvailable;
        set => SetProperty(ref _areAttachmentsAvailable, value);
    }

    public bool IsSnapshotSupported
    {
        get => _isSnapshotSupported;
        set => SetProperty(ref _isSnapshotSupported, value);
    }

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        // Any other parameter type leaves Location null, which keeps the save command disabled.
        if (parameters is CreateIncidentParameters incident)
        {
            Location = incident.Location;
            References = incident.References;
        }

        // The null-conditional and the comparison with true make a missing picture service read as
        // no camera support.
        IsSnapshotSupported = _pictureService?.CanTakePhoto == true;
        AreAttachmentsAvailable = await _incidentService.AreAttachmentsAvailable();
    }

    /// <summary>
    /// The incident is created first, since its attachments need its id. The page closes only once
    /// the incident exists; a failed upload is told but keeps the incident.
    /// </summary>
    internal async Task SaveAsync()
    {
        IsBusy = true;
        try
        {
            // The creation time is taken in UTC here; References is passed as the parameters gave
            // it, which may be null.
            var incidentId = await _incidentService.CreateIncident(Location, IncidentTitle, Description, DateTime.UtcNow, References, IncludeCameras);
            // An empty id is treated as a failure: the error toast is shown and the page stays
            // open, so the user can save again once finally clears IsBusy.
            if (incidentId == Guid.Empty)
            {
                _toastMessageService.DisplayLongToast(ResourcesProvider.GetString("STR_ERROR_EXECUTE_ACTION"));
                return;
            }

            // Uploading is skipped when there are no pictures; ToList hands the service a separate
            // list from the one bound to the view.
            if (Images.Count > 0 && !await _incidentService.UploadAttachments(incidentId, Images.ToList()))
            {
                _toastMessageService.DisplayLongToast(ResourcesProvider.GetString("STR_ERROR_EXECUTE_ACTION"));
            }
            else
            {
                _toastMessageService.DisplayShortToast(ResourcesProvider.GetString("STR_SUCCESS"));
            }

            // Reached after success and after a failed upload alike, since the incident already
            // exists.
            await NavigationService.GoBackAsync();
        }
        catch (Exception exception)
        {
            // Any exception, including one from going back, is logged and told, and the page stays
            // open.
            _logger.LogError(exception, "Unable to create the incident");
            _toastMessageService.DisplayLongToast(ResourcesProvider.GetString("STR_ERROR_EXECUTE_ACTION"));
        }
        finally
        {
            IsBusy = false;
        }
    }

    private async Task TakePictureAsync()
    {
        var result = await _pictureService.GetPictureAsync(CaptureMethod.TakePhoto);
        // An unsuccessful result adds nothing and shows nothing.
        if (result.IsSuccessful)
        {
            // The captured bytes become the ImageSource that is shown, removed by reference and
            // later uploaded.
            Images.Add(result.Value.Data.ToImageSource());
        }
    }
}
