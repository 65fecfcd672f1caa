// Stands in for the FFImageLoading.Maui package, which NuGet does not serve here.
namespace FFImageLoading.Work;

/// <summary>
/// Where a loaded image came from.
/// </summary>
public enum LoadingResult
{
    MemoryCache,
    DiskCache,
    Stream
}
