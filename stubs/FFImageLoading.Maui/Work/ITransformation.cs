// Stands in for the FFImageLoading.Maui package, which NuGet does not serve here.
namespace FFImageLoading.Work;

/// <summary>
/// A change applied to a loaded image before it is shown.
/// </summary>
public interface ITransformation
{
}
