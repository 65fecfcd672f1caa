/*
 * Gets a photo from the camera or the gallery, depending on a capture method, and logs why any
 * attempt failed. GetPictureAsync delegates to GetMediaFileAsync, which turns the method into one
 * of the localized labels and then calls the device media service with options for that label.
 * When both sources are allowed, the label comes from an action sheet shown to the user. Failures
 * come back as results carrying a reason, not as exceptions. GetPictureAsync logs cancellation as
 * information and the other known reasons as errors, and returns the same result either way.
 */
using Lantedor.Mobile.Core.Medias;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Lantedor.SecurityCenterMobile.Common.Services;

internal sealed class PictureService : IPictureService
{
    private readonly IPageDialogService _pageDialogService;
    private readonly IDevicePhotoMediaService _devicePhotoMediaService;
    private readonly ILogger _logger;

    public PictureService(
        IPageDialogService pageDialogService,
        IDevicePhotoMediaService devicePhotoMediaService,
        ILogger<IPictureService> logger)
    {
        _pageDialogService = pageDialogService;
        _devicePhotoMediaService = devicePhotoMediaService;
        _logger = logger;
    }

    public bool CanTakePhoto => _devicePhotoMediaService.CanTakePhoto;

    public async Task<DeviceMediaResult> GetPictureAsync(
        CaptureMethod method,
        int compressionQuality = 30,
        PhotoSize photoSize = default)
    {
        var result = await GetMediaFileAsync(method, compressionQuality, photoSize);

        if (result.IsSuccessful)
        {
            return result;
        }

        // An unknown failure reason throws here, so a new reason added to the enum needs its own
        // case.
        switch (result.DeviceMediaFailureReason)
        {
            case DeviceMediaFailureReason.UserCancelled:
                _logger.LogInformation(result.ExceptionThrown, "User has cancelled the GetMediaFileAsync operation");
                break;
            case DeviceMediaFailureReason.InaccessibleCamera:
                _logger.LogError(result.ExceptionThrown, "Inaccessible camera");
                break;
            case DeviceMediaFailureReason.NoCameraPerms:
                _logger.LogError(result.ExceptionThrown, "No camera permission(s)");
                break;
            case DeviceMediaFailureReason.UnableToUpdatePicture:
                _logger.LogError(result.ExceptionThrown, "Unable to update picture");
                break;
            default:
                throw new ArgumentOutOfRangeException(
                    nameof(result.DeviceMediaFailureReason),
                    result.DeviceMediaFailureReason,
                    null);
        }

        return result;
    }

    private async Task<DeviceMediaResult> GetMediaFileAsync(
        CaptureMethod method,
        int compressionQuality = 30,
        PhotoSize photoSize = default)
    {
        var choosePhoto = ResourcesProvider.GetString("STR_CHOOSE_PHOTO");
        var takePhoto = ResourcesProvider.GetString("STR_TAKE_PHOTO");
        var changePicture = ResourcesProvider.GetString("STR_CHANGE_PICTURE");
        var cancel = ResourcesProvider.GetString("STR_CANCEL");

        // Each branch yields a label string, and the comparisons below dispatch on that label. For
        // SelectOrTakePhoto, the action sheet returns the text of the button the user tapped. An
        // unknown method yields null.
        var action = method switch
        {
            CaptureMethod.TakePhoto => takePhoto,
            CaptureMethod.Select => choosePhoto,
            CaptureMethod.SelectOrTakePhoto => await _pageDialogService.DisplayActionSheetAsync(changePicture, cancel, null, takePhoto, choosePhoto),
            _ => null
        };

        _logger.LogInformation("Getting media file using '{action}' method", action);

        // Captures with the rear camera, keeps the photo out of the album and drops metadata.
        // Compression quality and photo size pass through from the caller and default to 30 and
        // the default PhotoSize.
        if (action == takePhoto)
        {
            return await _devicePhotoMediaService.TakePhotoAsync(
                new DevicePhotoMediaCaptureOptions
                {
                    Device = CameraDevice.Rear,
                    SaveToAlbum = false,
                    SaveMetaData = false,
                    CompressionQuality = compressionQuality,
                    PhotoSize = photoSize
                });
        }

        if (action == choosePhoto)
        {
            return await _devicePhotoMediaService.SelectPhotoAsync(
                new DevicePhotoMediaSelectionOptions
                {
                    CompressionQuality = compressionQuality,
                    PhotoSize = photoSize,
                    SaveMetaData = false
                });
        }

        // Tapping the cancel button becomes a UserCancelled failure, which GetPictureAsync logs
        // only at information level.
        if (action == cancel)
        {
            return DeviceMediaResult.CreateFailure(DeviceMediaFailureReason.UserCancelled);
        }

        // Reached when the action matches none of the three labels. This is reported as a failure
        // to update the picture, not as a cancellation.
        return DeviceMediaResult.CreateFailure(DeviceMediaFailureReason.UnableToUpdatePicture);
    }
}
