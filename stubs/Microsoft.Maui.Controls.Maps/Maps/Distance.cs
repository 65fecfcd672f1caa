// Stands in for the Microsoft.Maui.Controls.Maps package, which NuGet does not serve here.
namespace Microsoft.Maui.Maps;

/// <summary>
/// A length on the ground.
/// </summary>
public readonly struct Distance
{
    public Distance(double meters)
    {
        Meters = meters;
    }

    public double Meters { get; }
}
