// Stands in for the FFImageLoading.Maui package, which NuGet does not serve here.
namespace FFImageLoading.Drawables;

/// <summary>
/// The Android loader's container of a decoded bitmap. This host has no Android loader, so nothing
/// makes one; it names the loader's type.
/// </summary>
public class SelfDisposingBitmapDrawable
{
}
