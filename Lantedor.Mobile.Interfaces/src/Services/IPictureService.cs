using Lantedor.Mobile.Core.Medias;

namespace Lantedor.Mobile.Interfaces.Services;

public interface IPictureService
{
    /// <summary>
    /// Returns false during first boot of the application missing permissions.
    /// Permissions will get asked during <see cref="GetPictureAsync(CaptureMethod, int, PhotoSize)"/> or <see cref="GetPictureAsync(CaptureMethod, int, PhotoSize)"/>
    /// </summary>
    bool CanTakePhoto { get; }
    /// <summary>
    /// Quality defaults to 30 and size to Medium, which keeps pictures smaller than the media
    /// service default.
    /// </summary>
    Task<DeviceMediaResult> GetPictureAsync(CaptureMethod method, int compressionQuality = 30, PhotoSize photoSize = PhotoSize.Medium);
}
