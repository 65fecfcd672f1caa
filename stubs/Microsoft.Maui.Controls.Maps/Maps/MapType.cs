// Stands in for the Microsoft.Maui.Controls.Maps package, which NuGet does not serve here.
namespace Microsoft.Maui.Maps;

/// <summary>
/// How the map is drawn: roads, or aerial imagery.
/// </summary>
public enum MapType
{
    Street,
    Satellite
}
