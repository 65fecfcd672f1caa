using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Services.API.Interfaces;
using Lantedor.Client;
using Lantedor.Mobile.Core.Container;
using Lantedor.Tests.Server;
using Lantedor.Tests.Workspace;

namespace Lantedor.Tests.Alpr;

/// <summary>
/// The plate image manager's own services, loaded by the workspace, against the stand-in's role.
/// </summary>
public sealed class PlateImageManagerStandInTests(StandInServer server) : IClassFixture<StandInServer>
{
    [Fact]
    public async Task A_permit_is_picked_a_plate_captured_edited_accepted_and_found_in_the_history()
    {
        // Signs in the way the licence gate tests do. The container then holds the plate image
        // manager's services.
        var (container, _, _) = await LicenceGateStandInTests.SignInAsync(server.Address);
        var parking = container.Resolve<IParkingApiService>();
        var reads = container.Resolve<IReadApiService>();
        var history = container.Resolve<IHistoryApiService>();

        var permits = await parking.GetParkingPermitsAsync(new GeoCoordinate(45.5017, -73.5673));
        // Exactly one permit near these coordinates carries this name.
        var permit = Assert.Single(permits.Current, item => item.Name == "Head office staff lot");

        // Random bytes give each run its own photo, so a read from an earlier run is not picked
        // up.
        var photo = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
        // The capture time is sent in the round-trip "O" format. "test-phone" is the device the
        // history is later asked for.
        var read = await parking.GetParkingInfoAsync(permit.Id, new SearchCriteria(photo, DateTime.UtcNow.ToString("O"), "test-phone", "Test phone", new Coordinates(-73.5673, 45.5017), "admin"));
        var edited = await reads.UpdateReadAsync(read.ReadInfo.CopyWith(plateNumber: "ABC123", plateState: "QC"));

        Assert.Equal("ABC123", edited.ReadInfo.PlateNumber);
        // Editing re-validates the read, and the edited plate is expected to hold a valid permit.
        Assert.Equal(ValidationStatus.ValidPermit, edited.PermitInfo.ValidationStatus);
        // Accepted as the app accepts a read: naming no entity.
        Assert.True(await reads.EnforceReadAsync(edited.ReadInfo.ReadId, []));
        Assert.Contains(await history.GetReadHistoryAsync("test-phone"), item => item.ReadInfo.ReadId == read.ReadInfo.ReadId && item.ReadInfo.PlateNumber == "ABC123");
    }
}
