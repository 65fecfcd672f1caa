using System.Threading.Tasks;
using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Core.Medias;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.General.Services;

/// <summary>
/// Gets a picture or a video from the device, taken or chosen as <see cref="CaptureMethod"/>
/// says. Other kinds of media can't be captured.
/// </summary>
public sealed class MediaService : IMediaService
{
    private readonly IPictureService _pictureService;
    private readonly IVideoService _videoService;

    public MediaService(IPictureService pictureService, IVideoService videoService)
    {
        _pictureService = pictureService;
        _videoService = videoService;
    }

    /// <inheritdoc />
    public Task<DeviceMediaResult> GetMediaAsync(CaptureMethod method, MediaType documentType, int compressionQuality = 80)
    {
        return documentType switch
        {
            MediaType.Picture => _pictureService.GetPictureAsync(method, compressionQuality),
            MediaType.Video => _videoService.GetVideoAsync(method),
            _ => Task.FromResult(DeviceMediaResult.CreateFailure(DeviceMediaFailureReason.UnableToUpdatePicture)),
        };
    }
}
