/*
 * Notification envelope that turns a display-entity action into video navigation by resolving the
 * action's entity ids to cameras and opening either the single or the multi-camera player. The
 * default action shows the annotation message when one exists and otherwise plays video, while
 * PlayVideoAsync always goes straight to playback. Camera lookup queries the client, passes the
 * entities through the camera extractor service, and logs and swallows any failure. In that case
 * the list comes back empty, so navigation still happens, to the multi-camera page with no
 * cameras.
 */
using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Envelopes;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Video.Pages;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Sdk.Rest.Client.Client.Action;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Envelopes;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Video.Components.Notifications;

public class DisplayVideoEnvelope : ActionEnvelope, IVideoNotificationEnvelope
{
    private readonly ILogger _logger;

    public DisplayVideoEnvelope(IWorkspaceSecurityCenterClient scClient, IToastMessageService toastService, INavigationService navigationService, IEntity sourceEntity, Notification notification, DisplayEntityAction action)
        : base(scClient, toastService, navigationService, sourceEntity, notification, action)
    {
        _logger = InstanceResolver.Resolve<ILogger<DisplayVideoEnvelope>>();

        AttachedEntities = action.Entities;

        // The icon is chosen from the raw entity count in the action, before any id is checked to
        // be a camera: for example, two ids give the picture-in-picture icon even if only one
        // turns out to be a camera.
        var multipleCameras = SpecificAction.Entities.Count > 1;
        Icon = multipleCameras ? Lantedor.Client.Enums.Icons.PictureInPicture : Lantedor.Client.Enums.Icons.Display;
    }

    /// <summary>
    /// Typed view of the base Action; the constructor supplies a DisplayEntityAction, and later
    /// members rely on that when they dereference it without checks.
    /// </summary>
    private DisplayEntityAction? SpecificAction => Action as DisplayEntityAction;

    protected override string FailToNavigateErrorMessage => "Unable to display camera(s)";

    public Task PlayVideoAsync()
    {
        return OnDisplayCameraCommandExecute();
    }

    /// <summary>
    /// A null or empty annotation message sends the user straight to video; otherwise the message
    /// is shown instead of playing.
    /// </summary>
    protected override async Task ExecuteDefaultAction()
    {
        if (string.IsNullOrEmpty(SpecificAction?.AnnotationMessage))
        {
            await OnDisplayCameraCommandExecute();
        }
        else
        {
            await base.OnDisplayMessageCommandExecute(false);
        }
    }

    /// <summary>
    /// Returns the cameras found for the given ids; a null query result or any exception from the
    /// query or the extraction leaves the list empty, and exceptions are only logged.
    /// </summary>
    private async Task<List<ICameraEntity>> GetCamerasAsync(List<Guid> entitiesToDevelop)
    {
        var cameras = new List<ICameraEntity>();
        try
        {
            // Fetches the entities together with these named fields.
            var entities = await WorkspaceSecurityCenterClient.GetEntitiesAsync<IEntity>(entitiesToDevelop, "RunningState", "CameraSubType", "RecordingState", "ThumbnailId", "EncryptionEnabled", "IsPrivacyProtected");

            if (entities is not null)
            {
                var cameraExtractorService = GetService<ICameraExtractorService>();
                var extractedCameras = await cameraExtractorService.ExtractCamerasAsync(entities);
                // OfType drops every extracted item that is not an ICameraEntity.
                cameras.AddRange(extractedCameras.OfType<ICameraEntity>());
            }
        }
        catch (Exception exc)
        {
            _logger.LogWarning(exc, "Exception while extracting cameras from display envelop");
        }

        return cameras;
    }

    private T GetService<T>()
    {
        return InstanceResolver.Resolve<T>();
    }

    private async Task OnDisplayCameraCommandExecute()
    {
        var cameras = await GetCamerasAsync(SpecificAction.Entities);

        // A playback time in the action starts recorded video at that time; without one the player
        // starts live, and playing is set in both cases.
        var hasPlaybackTime = SpecificAction.PlaybackTime.HasValue;
        var videoPlaybackState = new VideoPlaybackState
        {
            IsLive = !hasPlaybackTime,
            IsPlaying = true
        };

        if (hasPlaybackTime)
        {
            videoPlaybackState.Time = SpecificAction.PlaybackTime!.Value;
        }

        // Exactly one camera opens the single player by id; zero or several cameras go to the
        // multi-camera page, titled with the source name and showing each camera's name.
        if (cameras.Count == 1)
        {
            var pageParameters = new VideoPlayerParameters(cameras.First().Id)
            {
                VideoPlaybackState = videoPlaybackState
            };

            await NavigateTo(Pages.Pages.VideoPlayer.Id, pageParameters, false);
        }
        else
        {
            var pageParameters = new MultiVideoPlayerParameters()
            {
                Entities = cameras.Cast<IEntity>().ToList(),
                ShowEntityName = true,
                Title = SourceName,
                VideoPlaybackState = videoPlaybackState
            };

            await NavigateTo(Pages.Pages.MultiVideoPlayer.Id, pageParameters, false);
        }
    }
}
