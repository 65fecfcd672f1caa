using Lantedor.Mobile.Core.Medias;

namespace Lantedor.Mobile.Interfaces.Services;

public interface IVideoService
{
    /// <summary>
    /// Returns false during first boot of the application missing permissions
    /// Permission will get asked during <see cref="GetVideoAsync(CaptureMethod)"/>
    /// </summary>
    bool CanTakeVideo { get; }
    /// <summary>
    /// Calling this may prompt for permission, after which CanTakeVideo can become true.
    /// </summary>
    Task<DeviceMediaResult> GetVideoAsync(CaptureMethod method);
}
