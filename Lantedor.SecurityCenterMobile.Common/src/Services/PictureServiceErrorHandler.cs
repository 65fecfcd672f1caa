/*
 * Wraps another picture service and shows a localized long toast for each failure except user
 * cancellation. Every result is passed back unchanged. CanTakePhoto and all the arguments of
 * GetPictureAsync are forwarded to the wrapped service, so this class can sit in front of the
 * service that captures the photo without changing its outcome.
 */
using Lantedor.Mobile.Core.Medias;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using System;
using System.Threading.Tasks;

namespace Lantedor.SecurityCenterMobile.Common.Services;

internal sealed class PictureServiceErrorHandler : IPictureService
{
    private readonly IPictureService _pictureService;
    private readonly IToastMessageService _toastMessageService;
    private readonly IResourcesProviderService _resourcesProviderService;

    public bool CanTakePhoto => _pictureService.CanTakePhoto;

    public PictureServiceErrorHandler(IPictureService pictureService, IToastMessageService toastMessageService, IResourcesProviderService resourcesProviderService)
    {
        _pictureService = pictureService;
        _toastMessageService = toastMessageService;
        _resourcesProviderService = resourcesProviderService;
    }

    public async Task<DeviceMediaResult> GetPictureAsync(CaptureMethod method, int compressionQuality = 30, PhotoSize photoSize = default)
    {
        var result = await _pictureService.GetPictureAsync(method, compressionQuality, photoSize);

        if (result.IsSuccessful)
        {
            return result;
        }

        // Cancellation shows nothing. Each other known reason maps to its own message key, and an
        // unrecognized reason throws instead of returning.
        switch (result.DeviceMediaFailureReason)
        {
            case DeviceMediaFailureReason.UserCancelled:
                break;
            case DeviceMediaFailureReason.InaccessibleCamera:
                _toastMessageService.DisplayLongToast(_resourcesProviderService.GetString("STR_ERROR_CAMERAINACCESSIBLE"));
                break;
            case DeviceMediaFailureReason.NoCameraPerms:
                _toastMessageService.DisplayLongToast(_resourcesProviderService.GetString("STR_ERROR_CAMERAPERMISSIONS"));
                break;
            case DeviceMediaFailureReason.UnableToUpdatePicture:
                _toastMessageService.DisplayLongToast(_resourcesProviderService.GetString("STR_UNABLE_TO_UPDATE_PICTURE"));
                break;
            default:
                throw new ArgumentOutOfRangeException(
                    nameof(result.DeviceMediaFailureReason),
                    result.DeviceMediaFailureReason,
                    null);
        }

        return result;
    }
}
