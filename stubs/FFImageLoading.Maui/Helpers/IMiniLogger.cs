// Stands in for the FFImageLoading.Maui package, which NuGet does not serve here.
namespace FFImageLoading.Helpers;

/// <summary>
/// Where the image loader writes its messages.
/// </summary>
public interface IMiniLogger
{
    void Debug(string message);

    void Error(string errorMessage);

    void Error(string errorMessage, Exception ex);
}
