/*
 * Drives the add-bookmark page, which receives its cameras, a time and a start-recording flag
 * through navigation. When the flag is set, cameras whose recording state is Off are started in
 * the background and remembered. Send adds one bookmark per camera with the typed message and goes
 * back. Cancel clears the message, stops recording on the remembered cameras and goes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Video.Pages.ViewModels;

internal sealed class AddBookmarkPageViewModel : PageViewModelBase
{
    /// <summary>
    /// Cameras this page switched recording on for. Only these are stopped on cancel.
    /// </summary>
    private readonly List<ICameraEntity> _camerasToRestore = [];
    private readonly IEntityGetter _entityGetter;
    private readonly ILogger _logger;
    private readonly IToastMessageService _toastService;

    private List<ICameraEntity> _cameras;
    private DateTime? _currentTime;
    private string _message;

    public AddBookmarkPageViewModel(INavigationService navigationService,
        IToastMessageService toastService,
        IEntityGetter entityGetter,
        ILogger<AddBookmarkPageViewModel> logger,
        ICommandBuilder commandBuilder) : base(navigationService, commandBuilder)
    {
        _toastService = toastService;
        _entityGetter = entityGetter;
        _logger = logger;

        SendCommand = commandBuilder.Build(OnCommandSendExecute);
        CancelCommand = commandBuilder.Build(OnCommandCancelExecute);
        }

    public override bool SupportsLandscape
    {
        get { return true; }
    }

    public string Message
    {
        get => _message;
        set => SetProperty(ref _message, value);
    }

    public IActionCommand SendCommand { get; }

    public IActionCommand CancelCommand { get; }

    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);

        // Cleared before the parameter check, so cameras remembered during an earlier visit are
        // never stopped by this one.
        _camerasToRestore.Clear();

        if (parameters is not AddBookmarkParameters pageParameters)
        {
            return;
        }

        _cameras = pageParameters.Cameras;
        _currentTime = pageParameters.CurrentTime;

        if (pageParameters.StartRecording)
        {
            // Not awaited, so the page stays usable while recording starts.
            StartRecordingCamerasAsync(_cameras.Select(camera => camera.Id))
                .FireAndForget();
        }
    }


    private async void OnCommandCancelExecute()
    {
        try
        {
            Message = string.Empty;

            if (_camerasToRestore.Any())
            {
                // The stop calls are not awaited, so going back does not wait for them to finish.
                _camerasToRestore.ForEach(cam => cam.StopRecordingAsync());
            }


            await NavigationService.GoBackAsync(null, true);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred when cancelling bookmark command");
        }
    }

    private async void OnCommandSendExecute()
    {
        try
        {
            await AddBookmarksAsync();
            await NavigationService.GoBackAsync(null, true);
        }
        catch (Exception e)
        {
            // If adding fails, the navigation back is skipped and the page stays open. The log
            // entry lists the camera names, ids and time, and the user sees a toast.
            _logger.LogInformation(e, "An error has occurred while " +
                                      $"adding a bookmark on camera(s) {string.Join(", ", _cameras?.Select(cam => cam.Name) ?? Enumerable.Empty<string>())} " +
                                      $"({string.Join(", ", _cameras?.Select(cam => cam.Id) ?? Enumerable.Empty<Guid>())}) at {_currentTime}");
            _toastService.DisplayLongToast(ResourcesProvider.GetString("STR_ERROR_EXECUTE_ACTION"));
        }
    }

    private async Task AddBookmarksAsync()
    {
        // A null or empty camera list adds nothing, but the caller still navigates back.
        if (_cameras is not { Count: > 0 })
        {
            return;
        }

        // Colons become hyphens before sending, so "Door: open 10:30" becomes "Door- open 10-30".
        // A null message is sent as an empty string.
        Message = (Message ?? string.Empty)
            .Replace(':', '-');

        var addBookmarkTasks = _cameras
            .Select(camera => camera.AddBookmarkAsync(Message, _currentTime, null))
            .ToList();

        // All bookmarks are requested at once. If any request fails, awaiting the combined task
        // throws, and the send handler reports the error.
        await Task.WhenAll(addBookmarkTasks);
    }

    private async Task StartRecordingCamerasAsync(IEnumerable<Guid> cameraIds)
    {
        // Only the recording state is requested, which is the one property the filter below reads.
        // Null entries are dropped.
        var cameraEntities = await _entityGetter.GetEntitiesAsync<ICameraEntity>(cameraIds, ["RecordingState"]);
        var nonRecordingCameras = cameraEntities
            .Where(camera => camera is not null)
            .Cast<ICameraEntity>()
            .Where(camera => camera.RecordingState == "Off")
            .ToList();

        // Remembered before recording starts, so a cancel after this point stops them even while
        // starting is still in progress.
        _camerasToRestore.AddRange(nonRecordingCameras);

        await Task.WhenAll(nonRecordingCameras
            .Select(camera => camera.StartRecordingAsync())
        );
    }
}
