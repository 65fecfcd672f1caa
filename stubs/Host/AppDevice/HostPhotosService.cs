// Stands in for the phone and MAUI's Android platform: the phone's photo album.
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Host.AppDevice;

/// <summary>
/// Saves each picture as a file of the host's photo folder.
/// </summary>
public sealed class HostPhotosService : IPhotosService
{
    private readonly string _folder;
    private readonly TextWriter _output;

    public HostPhotosService(string folder, TextWriter output)
    {
        _folder = folder;
        _output = output;
    }

    public async Task<bool> SaveToPhotosAlbumAsync(byte[] bytes, string contentTitle, string contentMessage)
    {
        if (bytes == null || bytes.Length == 0)
        {
            return false;
        }

        Directory.CreateDirectory(_folder);
        var name = string.Concat((string.IsNullOrWhiteSpace(contentTitle) ? "photo" : contentTitle).Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
        var path = Path.Combine(_folder, $"{name}-{DateTime.Now:yyyyMMdd-HHmmss}.jpg");
        await File.WriteAllBytesAsync(path, bytes);
        _output.WriteLine($"[photos] saved {path}");
        return true;
    }
}
