/*
 * Records an activity trail entry when the attached video feed reports a failed connection.
 * Attaching subscribes to the feed's playback error event, and detaching removes that
 * subscription; every other error value is ignored. For a failed connection, it builds an activity
 * naming the feed's video source, the signed-in user and the registered device. It sends the
 * activity through a locally created system configuration entity without awaiting the result, and
 * disposes both objects once the send completes.
 */
using Lantedor.Mobile.Core.Behaviors;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Video.Interfaces;

using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using static Lantedor.Sdk.Rest.Client.Client.Model.SystemConfigurationEntity;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Mobile.Client;

namespace Lantedor.Mobile.Video.VideoFeedBehaviors
{
    public class VideoFeedConnectionTrailBehavior : BehaviorBase<IVideoFeed>
    {
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenter;
        private readonly IMobileDeviceRegistrationService _mobileDeviceRegistrationService;

        public VideoFeedConnectionTrailBehavior(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IMobileDeviceRegistrationService mobileDeviceRegistrationService)
        {
            _workspaceSecurityCenter = workspaceSecurityCenterClient;
            _mobileDeviceRegistrationService = mobileDeviceRegistrationService;
        }

        protected override void OnAttachTo(IVideoFeed videoFeed, bool fromActivation)
        {
            videoFeed.PlaybackErrorReceived += LogConnectionTrail;
        }

        protected override void OnDetachFrom(IVideoFeed videoFeed, bool fromDeactivation)
        {
            videoFeed.PlaybackErrorReceived -= LogConnectionTrail;
        }

        private void LogConnectionTrail(object sender, VideoStreamingError streamError)
        {

            // ConnectionNotSuccessful is the only error that produces a trail entry; any other
            // error, including None, returns here without building anything.
            if (streamError != VideoStreamingError.ConnectionNotSuccessful)
            {
                return;
            }

            /********************************************
            ERROR IS CONNECTION NOT SUCCESFUL
            *********************************************/

            var activity = new NewActivityTrail
            {
                ActivityType = KnownActivityTypes.VideoRequestNotSuccessful,
                AppType = "MobileClient",
                ImpactedEntity = AssociatedObject.VideoSourceId,
                Initiator = _workspaceSecurityCenter.IdentityClaims.UserId.GetValueOrDefault(),
                AppVersion = _mobileDeviceRegistrationService.RegistrationInfo.AppVersion,
                MachineName = _mobileDeviceRegistrationService.RegistrationInfo.DeviceName,
                TemplateId = -1,
                Parameters =
                [
                new ActivityTrailParameter
                {
                    // The localized label gets "Live" or "Playback" as its first format argument,
                    // chosen from the feed's IsLive flag. When the user id is null, the initiator
                    // above falls back to Guid.Empty through GetValueOrDefault.
                    Value = string.Format(ResourcesProvider.GetString("STE_LABEL_VIDEO_DID_NOT_SUCCEED"), AssociatedObject.IsLive ? "Live" : "Playback"),
                    KeepCurrentFormat = false
                }
                ]
            };

            // The entity is created locally from the known system configuration id and is used
            // only to send this one activity, so the completion callback below owns its disposal.
            var config = _workspaceSecurityCenter.CreateLocalEntity<ISystemConfigurationEntity>(Guids.SystemConfiguration);

            // The handler returns before the send finishes. An exception is traced rather than
            // rethrown, so a failed send never reaches the feed's event raiser.
            config.SendActivityTrailsAsync(activity).OnException(exc => Microsoft.Maui.Controls.Application.Current.Trace("Exception while sending Connection Not Succesful acivity trail", exc))
                .OnCompletion(() =>
                {
                    // Both objects are disposed in the completion callback rather than after the
                    // call, because the send is still in flight when the method returns.
                    activity?.Dispose();
                    config?.Dispose();
                })
                .FireAndForget();
        }

    }
}
