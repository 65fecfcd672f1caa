/*
 * Saves a video snapshot's bytes to the device photo album once the platform's photo permission is
 * granted, then reports the outcome to the user with a toast and records a trace. The photos
 * service is looked up from DependencyService on every call, while the toast, permission and event
 * services come in through the constructor. After a save attempt, whether it succeeds or fails,
 * the result is published as a VideoSnapshotProcessedEvent. The permission-failure, missing-input
 * and exception paths return false without publishing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Permissions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Mobile.Video.BroadcastEvents;
using Lantedor.Mobile.Video.Interfaces.Services;

namespace Lantedor.SecurityCenterMobile.Common.Services
{
    [SuppressMessage("Minor Code Smell", "S2376:Write-only properties should not be used", Justification = "VideoSnapshotService writes to this property. This is the required pattern because DependencyService creates the instance of this service.")]
    [SuppressMessage("Major Code Smell", "S3459:Unassigned members should be removed", Justification = "VideoSnapshotManager.VideoSnapshotCaptured is assigned by VideoSnapshotService.")]
    internal class VideoSnapshotService : IVideoSnapshotService
    {
        /// <summary>
        /// Toast message service
        /// </summary>
        private readonly IToastMessageService _toastMessageService;

        /// <summary>
        /// Permissions service
        /// </summary>
        private readonly IPermissionsService _permissionsService;

        /// <summary>
        /// Event aggregator
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="toastMessageService">Toast message service</param>
        /// <param name="permissionsService">Permissions service</param>
        /// <param name="eventAggregator">Event aggregator</param>
        public VideoSnapshotService( IToastMessageService toastMessageService,
                                     IPermissionsService permissionsService,
                                     IEventAggregator eventAggregator )
        {
            _toastMessageService = toastMessageService;
            _permissionsService = permissionsService;
            // The arguments are stored without checks. Only the event aggregator is null-guarded
            // where it is used, so the toast and permission services must be supplied.
            _eventAggregator = eventAggregator; 
        }

        /// <summary>
        /// Processes a video snapshot to the device's photo albums
        /// </summary>
        /// <param name="snapshot">Snapshot data</param>
        /// <returns>True is the snapshot was saved</returns>
        public async Task<bool> ProcessSnapshot( byte[] snapshot )
        {
            try
            {
                // Resolved on each call rather than injected. If it or the snapshot is null, no
                // permission is requested, no toast is shown and the method falls through to
                // return false.
                IPhotosService photosService = DependencyService.Get<IPhotosService>();
                if ( photosService != null &&
                     snapshot != null )
                {
                    var photosPermission = Permission.Photos;
                    if ( Device.RuntimePlatform == Device.iOS )
                    {
                        // Need extra permission for iOS
                        photosPermission = Permission.MediaLibrary;
                    }

                    // Check for a permission
                    PermissionStatus permissionStatus = await _permissionsService.Permission( photosPermission ).RequestAsync();

                    if ( permissionStatus == PermissionStatus.Restricted )
                    {
                        // Restricted access: give up silently
                        return false;
                    }
                    else if ( permissionStatus != PermissionStatus.Granted )
                    {
                        // Any status other than Granted or Restricted, such as Denied, lands here.
                        // The user sees the long error toast, but no processed event is published.
                        _toastMessageService.DisplayLongToast( ResourcesProvider.GetString( "STR_ERROR_SAVESNAPSHOT" ) );
                        Application.Current.Trace( "Debug", "Unable to save snapshot(no permission)", string.Empty, this );
                        return false;
                    }

                    // Save to photo album
                    bool result = await photosService.SaveToPhotosAlbumAsync( snapshot,
                                                                              ResourcesProvider.GetString( "STR_SNAPSHOT_CAPTURED" ),
                                                                              ResourcesProvider.GetString( "STR_TAP_TO_VIEW_SNAPSHOT" ) );
                    // A successful save gets the short confirmation toast, while a failed save
                    // gets the same long error toast used for missing permission and exceptions.
                    if ( result )
                    {
                        _toastMessageService.DisplayShortToast( ResourcesProvider.GetString( "STR_SNAPSHOT_SAVED" ) );
                        Application.Current.Trace( "Debug", "Saved snapshot", string.Empty, this );
                    }
                    else
                    {
                        _toastMessageService.DisplayLongToast( ResourcesProvider.GetString( "STR_ERROR_SAVESNAPSHOT" ) );
                        Application.Current.Trace( "Debug", "Unable to save snapshot", string.Empty, this );
                    }

                    // Published with the save result, true or false. This is the only path that
                    // publishes, and it is reached only after a save was attempted.
                    _eventAggregator?.GetEvent<VideoSnapshotProcessedEvent>().Publish( result );
                    return result;
                }
            }
            catch ( Exception ex )
            {
                // Catches failures from the permission request or from the save itself. The user
                // gets the error toast and execution falls through to return false without
                // publishing an event.
                Application.Current.Trace( "An error has occurred while saving snapshot", ex, this );
                _toastMessageService.DisplayLongToast( ResourcesProvider.GetString( "STR_ERROR_SAVESNAPSHOT" ) );
            }
            return false;
        }
    }
}
