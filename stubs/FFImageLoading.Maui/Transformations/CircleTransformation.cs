// Stands in for the FFImageLoading.Maui package, which NuGet does not serve here.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations;

/// <summary>
/// Shows the image cropped to a circle.
/// </summary>
public class CircleTransformation : ITransformation
{
}
