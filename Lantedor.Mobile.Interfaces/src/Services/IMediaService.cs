/*
 * Contract to get device media of a given type through a capture method, with compression quality
 * defaulting to 80.
 */
using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Core.Medias;

namespace Lantedor.Mobile.Interfaces.Services;
public interface IMediaService
{
    Task<DeviceMediaResult> GetMediaAsync(CaptureMethod method, MediaType documentType, int compressionQuality = 80);
}
