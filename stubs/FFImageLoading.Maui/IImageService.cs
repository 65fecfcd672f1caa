// Stands in for the FFImageLoading.Maui package, which NuGet does not serve here.
using FFImageLoading.Work;

namespace FFImageLoading;

/// <summary>
/// The image loader of a platform, whose decoded images are held in <typeparamref name="TImageContainer"/>.
/// </summary>
public interface IImageService<TImageContainer>
{
    /// <summary>
    /// Starts describing a load of the image read from the given stream.
    /// </summary>
    TaskParameter LoadStream(Func<CancellationToken, Task<Stream>> stream);
}
