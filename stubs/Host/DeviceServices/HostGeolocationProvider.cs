// Stands in for the phone and MAUI's Android platform: the phone's location provider.
using Lantedor.Mobile.Geolocation;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// The host has no location: no position is known and listening fails with the position unavailable.
/// </summary>
public sealed class HostGeolocationProvider : IDeviceGeolocationProvider
{
    public bool IsListening => false;

    public double DesiredAccuracy { get; set; }

    public bool IsEnabled => false;

    public bool IsAvailable => false;

    public event EventHandler<GeolocationChangedEventArgs> OnPositionChanged
    {
        add { }
        remove { }
    }

    public event EventHandler<GeolocationErrorEventArgs> OnPositionError;

    public Task StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings? listenerSettings = null)
    {
        OnPositionError?.Invoke(this, new GeolocationErrorEventArgs(Lantedor.Mobile.Geolocation.GeolocationError.PositionUnavailable));
        return Task.CompletedTask;
    }

    public Task StopListeningAsync() => Task.CompletedTask;

    public Task<DeviceGeolocation?> GetLastKnownLocationAsync() => Task.FromResult<DeviceGeolocation?>(null);

    public Task<DeviceGeolocation?> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? cancellationToken = null, bool includeHeading = false) =>
        Task.FromResult<DeviceGeolocation?>(null);
}
