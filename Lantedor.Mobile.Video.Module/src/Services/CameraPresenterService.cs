/*
 * Turns a list of arbitrary entities into camera playback. Cameras are extracted from the
 * entities, their privileges are fetched, and navigation goes to either a single-camera or a
 * multi-camera video player. If no cameras are found, or none has a granted viewing privilege, the
 * method returns false and shows a long toast unless silentFail is set. Cancellation is checked
 * after each await and throws rather than returning false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Video.Pages;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.SecurityCenterClient;

namespace Lantedor.Mobile.Video.Services
{
    internal class CameraPresenterService : ICameraPresenterService
    {
        private readonly INavigationService _navigationService;
        private readonly IToastMessageService _toastService;
        private readonly ICameraExtractorService _cameraExtractorService;

        /// <summary>
        /// Entity interface types listed as camera holders, built once per instance and exposed
        /// read-only.
        /// </summary>
        public IReadOnlyList<Type> CameraHolderTypes { get; } = new List<Type>
        {
            typeof(ICameraEntity),
            typeof(ISequenceEntity),
            typeof(ITileLayoutEntity),
            typeof(IDoorEntity),
            typeof(ILprUnitEntity),
            typeof(IPatrollerEntity)
        };

        public CameraPresenterService(INavigationService navigationService, IToastMessageService toastService, ICameraExtractorService cameraExtractorService)
        {
            _navigationService = navigationService;
            _toastService = toastService;
            _cameraExtractorService = cameraExtractorService;
        }

        public async Task<bool> ShowCameraFromEntities(IList<IEntity> entities, List<Guid> lastSelectedItems = null, bool silentFail = false, CancellationToken cancellationToken = default)
        {
            var cameraEntities = await _cameraExtractorService.ExtractCamerasAsync(entities.ToList(), cancellationToken);
            cancellationToken.ThrowIfCancellationRequested();
            // True both for a null result and for an empty sequence.
            if (cameraEntities?.Any() != true)
            {
                if(!silentFail) _toastService.DisplayLongToast(ResourcesProvider.GetString("STE_LABEL_NO_CAMERAS_FOUND"));
                return false;
            }

            // When the helper has no privilege list for "Cameras", two fixed privilege GUIDs are
            // used instead; they are the same two that the check below looks for.
            if (!PrivilegeHelper.TryGetPrivilegesGuids("Cameras", out var privilegesGuids))
            {
                privilegesGuids = new List<Guid>()
                {
                    new Guid("{6ab50ae5-c1b0-4c68-b95d-f5d31b1f6911}"),
                    new Guid("{b1e51df7-a180-4cde-90c7-6f925b819838}")
                };
            }
            cancellationToken.ThrowIfCancellationRequested();

            var entitiesPrivileges = await PrivilegeHelper.GetEntitiesPrivileges(cameraEntities.ToList<object>(), privilegesGuids.ToList());

            // Passes when at least one camera has either of the two privileges granted; a null
            // privilege result fails the same way as a denial.
            if (entitiesPrivileges == null || (!entitiesPrivileges.PrivilegeData.Any(x => x.HasGrantedPrivilege("{b1e51df7-a180-4cde-90c7-6f925b819838}")) &&
                                              !entitiesPrivileges.PrivilegeData.Any(x => x.HasGrantedPrivilege("{6ab50ae5-c1b0-4c68-b95d-f5d31b1f6911}"))))
            {
                if (!silentFail) _toastService.DisplayLongToast(ResourcesProvider.GetString("STR_INSUFFICIENT_PRIVILEGES"));
                return false;
            }
            cancellationToken.ThrowIfCancellationRequested();

            // If only one camera is selected, show the single player
            if (cameraEntities.Count() > 1)
            {
                // With two or more cameras, every extracted item that is an IEntity goes to the
                // multi-player, along with the caller's last selected items, which may be null.
                var multiVideoPlayerParameters = new MultiVideoPlayerParameters
                {
                    Entities = new List<IEntity>(cameraEntities.OfType<IEntity>()),
                    ShowEntityName = true,
                    LastSelectedItems = lastSelectedItems
                };
                await _navigationService.NavigateAsync(Pages.Pages.MultiVideoPlayer.Id, multiVideoPlayerParameters);
            }
            else
            {
                // Exactly one camera here; the player gets its Id and the first privilege entry,
                // which exists because the Any checks above passed.
                var videoPlayerParameters = new VideoPlayerParameters(cameraEntities.First().Id)
                {
                    Privileges = entitiesPrivileges.PrivilegeData.First()
                };
                await _navigationService.NavigateAsync(Pages.Pages.VideoPlayer.Id, videoPlayerParameters);
            }

            return true;
        }
    }
}
