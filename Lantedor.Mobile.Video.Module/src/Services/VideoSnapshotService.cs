/*
 * Saves a video snapshot to the device photo album. It asks for the platform's permission, saves
 * the bytes with localized texts, shows a toast for the outcome and publishes a processed event.
 * The platform choice and the error text are read once in the constructor, while the success and
 * album texts are looked up on each call.
 */
using Lantedor.Mobile.Core.Permissions;
using Lantedor.Mobile.Core.Services;
using Microsoft.Extensions.Logging;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Video.BroadcastEvents;
using Lantedor.Mobile.Video.Interfaces.Services;
using FileResult = Microsoft.Maui.Storage.FileResult;

namespace Lantedor.Mobile.Video.Services;

internal class VideoSnapshotService : IVideoSnapshotService
{
    private readonly IToastMessageService _toastMessageService;
    private readonly IPermissionsService _permissionsService;
    private readonly IPhotosService _photosService;
    private readonly ILogger _logger;
    private readonly IResourcesProviderService _resourcesProviderService;
    private readonly VideoSnapshotProcessedEvent _videoSnapshotProcessedEvent;
    /// <summary>
    /// Computed once because iOS asks for photo library access while other platforms ask for
    /// external storage write.
    /// </summary>
    private readonly bool _isiOSDevice;
    private readonly string _snapshotErrorText;

    public VideoSnapshotService(VideoSnapshotProcessedEvent videoSnapshotProcessedEvent,
                                IToastMessageService toastMessageService,
                                IPermissionsService permissionsService,
                                IPhotosService photosService,
                                ILogger<VideoSnapshotService> logger,
                                IResourcesProviderService resourcesProviderService,
                                IDeviceInfoService deviceInfoService)
    {
        _videoSnapshotProcessedEvent = videoSnapshotProcessedEvent;
        _toastMessageService = toastMessageService;
        _permissionsService = permissionsService;
        _photosService = photosService;
        _logger = logger;
        _resourcesProviderService = resourcesProviderService;

        _isiOSDevice = deviceInfoService.DeviceOS == Core.Services.DeviceOS.iOS;
        _snapshotErrorText = _resourcesProviderService.GetString("STR_ERROR_SAVESNAPSHOT");
    }

    /// <summary>
    /// Returns true only when the image was saved; a null snapshot returns false without a toast or
    /// event.
    /// </summary>
    public async Task<bool> ProcessSnapshot(byte[] snapshot)
    {
        try
        {
            if (snapshot != null)
            {
                var platformPermission = _isiOSDevice ? Permission.Photos : Permission.ExternalStorageWrite;
                // The permission is requested on every call, and the method goes on only once the
                // returned status is known.
                var status = await _permissionsService.GetPermission(platformPermission).RequestAsync();

                // A denied request ends quietly; any other non-granted status shows the error
                // toast.
                if (status == PermissionStatus.Denied)
                {
                    return false;
                }

                if (status != PermissionStatus.Granted)
                {
                    // The error toast uses the text read in the constructor, and the log records
                    // the missing permission at debug level.
                    _toastMessageService.DisplayLongToast(_snapshotErrorText);
                    _logger.LogDebug("Unable to save snapshot (no permission)");
                    return false;
                }

                // The two localized strings are passed along with the bytes. A save that reports
                // false takes the else branch below, while one that throws goes to the catch.
                var success = await _photosService.SaveToPhotosAlbumAsync(snapshot, _resourcesProviderService.GetString("STR_SNAPSHOT_CAPTURED"), _resourcesProviderService.GetString("STR_TAP_TO_VIEW_SNAPSHOT"));

                if (success)
                {
                    // Success gets a short toast and failure a long one.
                    _toastMessageService.DisplayShortToast(_resourcesProviderService.GetString("STR_SNAPSHOT_SAVED"));
                    _logger.LogDebug("Successfully saved snapshot");
                }
                else
                {
                    _toastMessageService.DisplayLongToast(_snapshotErrorText);
                    _logger.LogDebug("Unable to save snapshot");
                }

                // Published for both success and failure, but not when permission is missing or an
                // exception is thrown.
                _videoSnapshotProcessedEvent.Publish(success, false);
                return success;
            }
        }
        catch (Exception exc)
        {
            // An exception from the permission request or the save shows the same long error toast
            // and is logged with its details, then falls through to return false. No event is
            // published in this case.
            _toastMessageService.DisplayLongToast(_snapshotErrorText);
            _logger.LogError(exc, "An error has occurred while saving snapshot");
        }

        // Reached for a null snapshot, which returns without any toast, log or event, and after a
        // caught exception.
        return false;
    }
}
