// Stands in for the phone and MAUI's Android platform: Android's toasts, printed.
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// Prints each toast on its own line.
/// </summary>
public sealed class HostToastMessageService : IToastMessageService
{
    private readonly TextWriter _output;

    public HostToastMessageService(TextWriter output)
    {
        _output = output;
    }

    public void DisplayShortToast(string message) => _output.WriteLine($"[toast] {message}");

    public void DisplayLongToast(string message) => _output.WriteLine($"[toast] {message}");
}
