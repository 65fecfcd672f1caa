// Stands in for the phone and MAUI's Android platform: the phone's audio player.
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Host.AppDevice;

/// <summary>
/// Prints what it would play.
/// </summary>
public sealed class HostAudioService : IAudioService
{
    private readonly TextWriter _output;
    private string _source;

    public HostAudioService(TextWriter output)
    {
        _output = output;
    }

    public void Init(string url) => _source = url;

    public void Init(byte[] raw) => _source = $"{raw?.Length ?? 0} bytes of sound";

    public void Play() => _output.WriteLine($"[sound] {_source ?? "nothing"}");
}
