/*
 * Contract for pushing camera image bytes, and for registering or unregistering a camera feed,
 * which returns a CameraActivationResponse.
 */
using Lantedor.Mobile.Client.Model;

namespace Lantedor.Mobile.Interfaces.Services;
public interface ILiveStreamService
{
    Task UpdateCameraImageAsync(byte[] image);

    Task<CameraActivationResponse> RegisterCameraFeedAsync();

    Task<CameraActivationResponse> UnregisterCameraFeedAsync();
}
