/*
 * Tests the service that shares the phone's location. One test signs in to the server fixture,
 * turns sharing on through the application settings and polls the phone's mobile application
 * entity until its coordinates match the phone's. The other test uses proxies and no server, and
 * shows that sharing turned off in the settings stays off when the private resume step runs.
 * LocatedPhone serves as the permission service, the permission and the geolocation service,
 * always granted and enabled, and it reports its fixed position as soon as a listener is added.
 */
using System.Reflection;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.Core.Permissions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Geolocation;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.SecurityCenterMobile.Common.Services.Role;
using Lantedor.Tests.Server;
using Lantedor.Tests.SignIn;
using Lantedor.Workspace.Services.SignIn.Data;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.Application;

/// <summary>
/// Sharing the location: the user turns on sharing the phone's location; the phone's positions reach the
/// signed-in phone's application entity on Security Center.
/// </summary>
public sealed class ShareLocationTests(StandInServer server) : IClassFixture<StandInServer>, IDisposable
{
    /// <summary>
    /// Each test instance gets its own folder, so the sharing setting of one test never leaks into
    /// another.
    /// </summary>
    private readonly string _directory = Path.Combine(Path.GetTempPath(), "lantedor-location-" + Guid.NewGuid().ToString("N"));

    public void Dispose() => Directory.Delete(_directory, true);

    /// <summary>A phone whose location is on and granted, at <see cref="Position"/>.</summary>
    private sealed class LocatedPhone : IPermissionsService, IPermission, IGeolocationService
    {
        /// <summary>
        /// The fixed position; its Latitude and Longitude are what the server entity must end up
        /// with.
        /// </summary>
        public DeviceGeolocation Position { get; } = new(5, 30, 5, 0, 45.5017, -73.5673, 0, DateTimeOffset.Now);

        /// <summary>
        /// Declared only to satisfy the interface and never raised here, so the service never sees
        /// location switched off or a position error.
        /// </summary>
        public event EventHandler<bool> GeolocationEnabledChanged;

        public event EventHandler<Lantedor.Mobile.Geolocation.GeolocationError> PositionError;

        public bool IsAvailable => true;

        public bool IsEnabled => true;

        public Permission Permission => Permission.Location;

        public IPermission GetPermission(Permission permission) => this;

        /// <summary>
        /// Both ways of asking for a permission return this object, which always reports Granted.
        /// </summary>
        IPermission IPermissionsService.Permission(Permission permission) => this;

        public Task AskToGoToPermissionSettingsAsync(Permission permission, string message) => Task.CompletedTask;

        public IPermission WithRationale(string rationale, RationaleTiming timing) => this;

        public Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

        public Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);

        public Task<DeviceGeolocation> GetPositionAsync() => Task.FromResult(Position);

        /// <summary>
        /// The position is pushed synchronously while the listener is being registered, so the
        /// service has a position without waiting for an update.
        /// </summary>
        public void AddListener(IGeolocationListener listener) => listener.OnPositionUpdated(Position);

        public void RemoveListener(IGeolocationListener listener)
        {
        }
    }

    [Fact]
    public async Task Turning_on_location_sharing_sends_the_phones_position_to_its_application_entity()
    {
        var session = new SignInSession();
        Assert.True((await session.Flow.SignInAsync(new SignInData.BasicSignInData(server.Address, "admin", "pass"), null)).Succeeded);
        var phone = new LocatedPhone();
        var settings = new ApplicationPersistentSettings(new PersistentStorageService(_directory), new SerializationService(), null, null, null);
        // The service is not kept in a variable; the test drives it only through the setting and
        // observes the result on the server.
        _ = new ShareLocationService(phone, phone, DispatchProxy.Create<IPageDialogService, SessionJobsTests.Phone>(), session.Client, null, null,
            new CachedMobileApplication(session.Client, NullLogger<CachedMobileApplication>.Instance), new AppLifeCycleEvent(), settings, session.Client, null,
            new RoleFeatureService(session.Client, new SerializationService(), NullLogger<RoleFeatureService>.Instance),
            DispatchProxy.Create<IRoleAdvancedSettingsService, SessionJobsTests.Phone>(), NullLogger<ShareLocationService>.Instance, new ThreadService());

        // Turning the setting on is what starts the sharing.
        settings.ShareLocationToSecurityCenterEnabled = true;

        IMobileApplicationEntity application = null;
        // Polls up to 100 times, 100 ms apart (about 10 seconds), and stops as soon as the
        // entity's latitude matches the phone's.
        for (var i = 0; i < 100 && application?.Latitude != phone.Position.Latitude; i++)
        {
            await Task.Delay(100);
            // Fetches only the two coordinate fields of the signed-in phone's application entity.
            application = await session.Client.GetEntityAsync<IMobileApplicationEntity>(session.Client.MobileApplicationId, "Latitude", "Longitude");
        }

        // The setting is still on, so sharing did not turn itself off while it sent the position.
        Assert.True(settings.ShareLocationToSecurityCenterEnabled);
        Assert.Equal(phone.Position.Latitude, application.Latitude);
        Assert.Equal(phone.Position.Longitude, application.Longitude);
        // Signs out silently so the session opened on the server fixture ends with the test.
        await session.Client.SignOutAsync(Lantedor.Mobile.Interfaces.Enums.SignOutMethod.SilentlyDisconnect);
    }

    [Fact]
    public async Task Sharing_the_user_turned_off_stays_off_when_the_app_resumes()
    {
        var phone = new LocatedPhone();
        var settings = new ApplicationPersistentSettings(new PersistentStorageService(_directory), new SerializationService(), null, null, null);
        var sharing = new ShareLocationService(phone, phone, DispatchProxy.Create<IPageDialogService, SessionJobsTests.Phone>(),
            DispatchProxy.Create<IWorkspaceSecurityCenterClient, SessionJobsTests.Phone>(), null, null,
            DispatchProxy.Create<ICachedMobileApplication, SessionJobsTests.Phone>(), new AppLifeCycleEvent(), settings, null, null, null,
            DispatchProxy.Create<IRoleAdvancedSettingsService, SessionJobsTests.Phone>(), NullLogger<ShareLocationService>.Instance, new ThreadService());
        settings.ShareLocationToSecurityCenterEnabled = true;
        // Turning the setting on starts sharing synchronously, with no polling needed.
        Assert.True(sharing.IsSharingLocation);

        settings.ShareLocationToSecurityCenterEnabled = false;
        // What the app runs on resuming, or when the phone's location is switched on.
        await (Task)typeof(ShareLocationService).GetMethod("UpdateLocationSharingRunningStateAsync", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(sharing, null)!;

        Assert.False(settings.ShareLocationToSecurityCenterEnabled);
        Assert.False(sharing.IsSharingLocation);
    }
}
