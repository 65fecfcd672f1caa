// Stands in for the phone and MAUI's Android platform: the phone's location provider.
using Lantedor.Mobile.Geolocation;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// The phone stays where the host's --location puts it: listening reports that position once.
/// Without it the phone has no location: no position is known and listening fails with the
/// position unavailable.
/// </summary>
public sealed class HostGeolocationProvider : IDeviceGeolocationProvider
{
    /// <summary>
    /// Gets or sets the phone's position, or null when it has none.
    /// </summary>
    public static (double Latitude, double Longitude)? Location { get; set; }

    public bool IsListening { get; private set; }

    public double DesiredAccuracy { get; set; }

    public bool IsEnabled => Location != null;

    public bool IsAvailable => Location != null;

    public event EventHandler<GeolocationChangedEventArgs> OnPositionChanged;

    public event EventHandler<GeolocationErrorEventArgs> OnPositionError;

    private static DeviceGeolocation Position =>
        Location is { } l ? new DeviceGeolocation { Latitude = l.Latitude, Longitude = l.Longitude, Accuracy = 5, Timestamp = DateTimeOffset.Now } : null;

    public Task StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings? listenerSettings = null)
    {
        if (Position is not { } position)
        {
            OnPositionError?.Invoke(this, new GeolocationErrorEventArgs(Lantedor.Mobile.Geolocation.GeolocationError.PositionUnavailable));
            return Task.CompletedTask;
        }

        IsListening = true;
        OnPositionChanged?.Invoke(this, new GeolocationChangedEventArgs(position));
        return Task.CompletedTask;
    }

    public Task StopListeningAsync()
    {
        IsListening = false;
        return Task.CompletedTask;
    }

    public Task<DeviceGeolocation?> GetLastKnownLocationAsync() => Task.FromResult<DeviceGeolocation?>(Position);

    public Task<DeviceGeolocation?> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? cancellationToken = null, bool includeHeading = false) =>
        Task.FromResult<DeviceGeolocation?>(Position);
}
