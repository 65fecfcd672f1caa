// Stands in for the FFImageLoading.Maui package, which NuGet does not serve here.
namespace FFImageLoading;

/// <summary>
/// Facts about a loaded image; the original size is the decoded image's, in pixels.
/// </summary>
public class ImageInformation
{
    public int OriginalWidth { get; set; }

    public int OriginalHeight { get; set; }
}
