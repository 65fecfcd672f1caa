// Stands in for the phone and MAUI's Android platform: the count on the app's launcher icon.
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// Prints the count the launcher icon would show.
/// </summary>
public sealed class HostBadgeService : IBadgeService
{
    private readonly TextWriter _output;

    public HostBadgeService(TextWriter output)
    {
        _output = output;
    }

    public void SetBadge(int count) => _output.WriteLine($"[badge] {count}");
}
