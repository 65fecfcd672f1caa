// Stands in for the phone and MAUI's Android platform: the phone's local notifications, printed.
using Lantedor.Mobile.Core.Notifications;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// Prints each notification; the host's notification area takes no taps, so each one ends shown
/// and untouched.
/// </summary>
public sealed class HostLocalNotificationService : ILocalNotificationService
{
    private readonly TextWriter _output;
    private int _lastId;

    public HostLocalNotificationService(TextWriter output)
    {
        _output = output;
    }

    public Task<INotificationResult> NotifyAsync(NotificationOptions options)
    {
        var id = Interlocked.Increment(ref _lastId);
        _output.WriteLine($"[notification {id}] {options.Title}: {options.Description}");
        return Task.FromResult<INotificationResult>(new NotificationResult { Action = NotificationAction.NotApplicable, Id = id });
    }

    public void CancelAllDelivered() => _output.WriteLine("[notifications] cleared");
}
