/*
 * Gets a video by recording one with the device camera or by picking an existing one; for
 * TakeOrChoose it first asks the user through an action sheet. The capture method chooses a
 * localized label, and that label is then matched to decide which media call to make. Failures
 * come back as DeviceMediaResult values, not exceptions, and GetVideoAsync logs each known failure
 * reason before returning the same result.
 */
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Medias;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Extensions.Logging;
using Lantedor.Resources;

namespace Lantedor.SecurityCenterMobile.Common.Services;

/// <summary>
/// Video service
/// </summary>
internal sealed class VideoService : IVideoService
{
    private readonly IPageDialogService _pageDialogService;
    private readonly IDeviceVideoMediaService _deviceVideoMediaService;
    private readonly ILogger<VideoService> _logger;

    /// <summary>
    /// Video service constructor
    /// </summary>
    /// <param name="pageDialogService">The DialogService used to display alert and actionSheet</param>
    /// <param name="deviceVideoMediaService">The DeviceVideoMediaService</param>
    /// <param name="logger">The logger to report error</param>
    public VideoService(
        IPageDialogService pageDialogService,
        IDeviceVideoMediaService deviceVideoMediaService,
        ILogger<VideoService> logger
        )
    {
        _pageDialogService = pageDialogService;
        _deviceVideoMediaService = deviceVideoMediaService;
        _logger = logger;
    }

    /// <inheritdoc />
    public bool CanTakeVideo => _deviceVideoMediaService.CanTakeVideo;

    /// <inheritdoc />
    public async Task<DeviceMediaResult> GetVideoAsync(CaptureMethod method)
    {
        // The result is returned as is; this method only adds logging.
        DeviceMediaResult deviceMediaResult = await GetMediaFileAsync(method);

        if (deviceMediaResult.IsSuccessful)
        {
            return deviceMediaResult;
        }

        // A failure reason outside the four handled ones throws instead of returning.
        switch (deviceMediaResult.DeviceMediaFailureReason)
        {
            case DeviceMediaFailureReason.UserCancelled:
                // Cancellation is logged at information level; the other failure reasons are
                // logged as errors.
                _logger.LogInformation(deviceMediaResult.ExceptionThrown, "User has cancelled the GetMediaFileAsync operation");
                break;
            case DeviceMediaFailureReason.CameraInaccessible:
                _logger.LogError(deviceMediaResult.ExceptionThrown, "Inaccessible camera");
                break;
            case DeviceMediaFailureReason.CameraPermissionDenied:
                _logger.LogError(deviceMediaResult.ExceptionThrown, "No camera permission(s)");
                break;
            case DeviceMediaFailureReason.Unknown:
                _logger.LogError(deviceMediaResult.ExceptionThrown, "Unable to update media");
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(deviceMediaResult.DeviceMediaFailureReason), deviceMediaResult.DeviceMediaFailureReason, null);
        }

        return deviceMediaResult;
    }

    /// <summary>
    /// Turns the capture method into an action label, then maps that label to a media call or to a
    /// failure result.
    /// </summary>
    private async Task<DeviceMediaResult> GetMediaFileAsync(CaptureMethod method)
    {
        // The labels are looked up on each call, and the action-sheet answer is later compared
        // against them.
        string chooseMedia = ResourcesProvider.GetString("STE_LABEL_CHOOSE_A_VIDEO");
        string takeMedia = ResourcesProvider.GetString("STE_LABEL_TAKE_VIDEO");
        string changeMedia = ResourcesProvider.GetString("STE_LABEL_CHANGE_VIDEO");
        string cancel = ResourcesProvider.GetString("STR_CANCEL");

        // Take and Choose skip the dialog. An unrecognized method gives null, which matches no
        // label and ends as an Unknown failure.
        string action = method switch
        {
            CaptureMethod.Take => takeMedia,
            CaptureMethod.Choose => chooseMedia,
            CaptureMethod.TakeOrChoose => await _pageDialogService.DisplayActionSheetAsync(changeMedia, cancel, null, takeMedia, chooseMedia),
            _ => null
        };

        // The match is made on label text, so if two labels were identical the first branch would
        // win.
        if (action == takeMedia)
        {
            // Records with the default camera at medium quality, without saving to the album or
            // keeping metadata.
            return await _deviceVideoMediaService.TakeVideoAsync(new DeviceVideoMediaCaptureOptions
            {
                Device = CameraDevice.Default,
                SaveToAlbum = false,
                SaveMetaData = false,
                Quality = VideoQuality.Medium
            });
        }
        else if (action == chooseMedia)
        {
            return await _deviceVideoMediaService.SelectVideoAsync();
        }
        else if (action == cancel)
        {
            // Choosing the cancel button is reported as a user cancellation, with no exception
            // attached.
            return DeviceMediaResult.CreateFailure(DeviceMediaFailureReason.UserCancelled, null);
        }

        // Reached when the action sheet returns a text matching none of the labels, or when the
        // method was unrecognized.
        return DeviceMediaResult.CreateFailure(DeviceMediaFailureReason.Unknown, null);
    }
}
