using Lantedor.Host.AppDevice;
using Lantedor.Host.DeviceServices;
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Data.Domain;
using Lantedor.Mobile.AlprImageManager.Services.API.Interfaces;
using Lantedor.Mobile.AlprImageManager.Services.Parking.Interfaces;
using Lantedor.Client;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Geolocation;
using Lantedor.Tests.Server;
using Lantedor.Tests.Workspace;

namespace Lantedor.Tests.Alpr;

/// <summary>
/// A plate captured with the phone's camera: the picture the host's camera takes, sized and cropped
/// by the app before it is sent, is read by the stand-in as a permitted plate.
/// </summary>
public sealed class CameraCaptureTests(StandInServer server) : IClassFixture<StandInServer>
{
    [Fact]
    public async Task The_host_cameras_picture_sent_by_the_parking_service_reads_a_plate_of_the_selected_permit()
    {
        var (container, _, _) = await LicenceGateStandInTests.SignInAsync(server.Address);
        // The phone's device services the parking service asks for.
        container.RegisterSingleton(typeof(IDeviceGeolocationProvider), typeof(HostGeolocationProvider));
        container.RegisterSingleton(typeof(IDeviceInfoService), typeof(HostDeviceInfoService));
        var permits = await container.Resolve<IParkingApiService>().GetParkingPermitsAsync(new GeoCoordinate(45.5017, -73.5673));
        var permit = Assert.Single(permits.Current, item => item.Name == "Head office staff lot");

        var (sent, read) = await container.Resolve<IParkingService>().TryGetParkingInfoAsync(permit.Id, new ImageData(HostDeviceMediaService.TakePicture(), 0f));

        Assert.True(sent);
        Assert.Equal(("ABC123", ValidationStatus.ValidPermit), (read.ReadInfo.PlateNumber, read.PermitInfo.ValidationStatus));
    }
}
