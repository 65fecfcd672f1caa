// Stands in for the phone and MAUI's Android platform: the phone's camera and photo gallery as the app's media pickers see them.
using Lantedor.Mobile.Core.Medias;

namespace Lantedor.Host.AppDevice;

/// <summary>
/// A photo taken is a small picture of the host's "camera"; a photo chosen is the newest picture
/// of the host's photo folder (or that same picture when the folder is empty). The host records
/// no video.
/// </summary>
public sealed class HostDeviceMediaService : IDevicePhotoMediaService, IDeviceVideoMediaService
{
    private const string Picture = "iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAYAAADgdz34AAAAJUlEQVR4nGM4ceLEf1pihlELRi0YtWDUglELRi0YtWDUgqFhAQBdDIQqwgnNMQAAAABJRU5ErkJggg==";

    private readonly string _folder;
    private readonly TextWriter _output;

    public HostDeviceMediaService(string folder, TextWriter output)
    {
        _folder = folder;
        _output = output;
    }

    public bool CanTakePhoto => true;

    public bool CanTakeVideo => false;

    /// <summary>
    /// The picture the host's camera takes (a PNG).
    /// </summary>
    public static byte[] TakePicture() => Convert.FromBase64String(Picture);

    public Task<DeviceMediaResult> TakePhotoAsync(DevicePhotoMediaCaptureOptions options)
    {
        _output.WriteLine("[camera] photo taken");
        return Task.FromResult(DeviceMediaResult.CreateSuccess(new DeviceMedia(TakePicture(), ".png")));
    }

    public async Task<DeviceMediaResult> SelectPhotoAsync(DevicePhotoMediaSelectionOptions options)
    {
        var newest = Directory.Exists(_folder) ? new DirectoryInfo(_folder).GetFiles().OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault() : null;
        if (newest == null)
        {
            return await TakePhotoAsync(null);
        }

        _output.WriteLine($"[gallery] chose {newest.Name}");
        return DeviceMediaResult.CreateSuccess(new DeviceMedia(await File.ReadAllBytesAsync(newest.FullName), newest.Extension));
    }

    public Task<DeviceMediaResult> TakeVideoAsync(DeviceVideoMediaCaptureOptions options) =>
        Task.FromResult(DeviceMediaResult.CreateFailure(DeviceMediaFailureReason.InaccessibleCamera));

    public Task<DeviceMediaResult> SelectVideoAsync() =>
        Task.FromResult(DeviceMediaResult.CreateFailure(DeviceMediaFailureReason.InaccessibleCamera));
}
