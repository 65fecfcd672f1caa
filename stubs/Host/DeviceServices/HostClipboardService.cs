// Stands in for the phone and MAUI's Android platform: the clipboard.
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// Keeps the copied text and prints it.
/// </summary>
public sealed class HostClipboardService : IClipboardService
{
    private readonly TextWriter _output;

    public HostClipboardService(TextWriter output)
    {
        _output = output;
    }

    /// <summary>
    /// Gets the last copied text.
    /// </summary>
    public string Text { get; private set; }

    public Task SetTextAsync(string text)
    {
        Text = text;
        _output.WriteLine($"[clipboard] {text}");
        return Task.CompletedTask;
    }
}
