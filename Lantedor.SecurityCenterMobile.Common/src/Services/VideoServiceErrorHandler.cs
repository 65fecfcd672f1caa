/*
 * Wraps another IVideoService and shows a long toast with a localized message for each failure
 * reason except user cancellation. Results pass through unchanged, so callers still see the
 * failure after the toast is shown.
 */
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Medias;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;

namespace Lantedor.SecurityCenterMobile.Common.Services;

/// <summary>
/// Video service handling errors raised by service methods
/// </summary>
internal sealed class VideoServiceErrorHandler : IVideoService
{
    private readonly IVideoService _videoService;
    private readonly IToastMessageService _toastMessageService;
    private readonly IResourcesProviderService _resourcesProviderService;

    /// <summary>
    /// Video service error handler constructor
    /// </summary>
    /// <param name="videoService">The video service to handle exceptions for</param>
    /// <param name="toastMessageService">The toast message service used to display exception message in a toast</param>
    /// <param name="resourcesProviderService">The ressources provider service</param>
    public VideoServiceErrorHandler(
        IVideoService videoService,
        IToastMessageService toastMessageService,
        IResourcesProviderService resourcesProviderService)
    {
        _videoService = videoService;
        _toastMessageService = toastMessageService;
        _resourcesProviderService = resourcesProviderService;
    }

    ///<inheritdoc/>
    public bool CanTakeVideo => _videoService.CanTakeVideo;

    ///<inheritdoc/>
    public async Task<DeviceMediaResult> GetVideoAsync(CaptureMethod method)
    {
        // Successful results return before any toast logic runs.
        DeviceMediaResult deviceMediaResult = await _videoService.GetVideoAsync(method);
        if (deviceMediaResult.IsSuccessful)
        {
            return deviceMediaResult;
        }

        switch (deviceMediaResult.DeviceMediaFailureReason)
        {
            case DeviceMediaFailureReason.UserCancelled:
                // Cancellation shows nothing to the user.
                break;
            case DeviceMediaFailureReason.CameraInaccessible:
                _toastMessageService.DisplayLongToast(_resourcesProviderService.GetString("STR_ERROR_CAMERAINACCESSIBLE"));
                break;
            case DeviceMediaFailureReason.CameraPermissionDenied:
                _toastMessageService.DisplayLongToast(_resourcesProviderService.GetString("STR_ERROR_CAMERAPERMISSIONS"));
                break;
            case DeviceMediaFailureReason.Unknown:
                // The Unknown reason shows the STR_UNABLE_TO_UPDATE_PICTURE message.
                _toastMessageService.DisplayLongToast(_resourcesProviderService.GetString("STR_UNABLE_TO_UPDATE_PICTURE"));
                break;
            default:
                // Failure reasons outside the four handled ones throw, as in the wrapped service.
                throw new ArgumentOutOfRangeException(nameof(deviceMediaResult.DeviceMediaFailureReason), deviceMediaResult.DeviceMediaFailureReason, null);
        }
        // The failed result is still returned after the toast, so callers can inspect the reason
        // themselves.
        return deviceMediaResult;
    }
}
