/*
 * Reports whether the device supports the H.264 baseline video profile.
 */
namespace Lantedor.Mobile.Sipelia.Services.Camera;
public interface IDeviceVideoCapabilityService
{
    bool SupportsH264BaselineProfile();
}
