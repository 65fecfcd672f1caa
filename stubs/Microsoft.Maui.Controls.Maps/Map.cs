// Stands in for the Microsoft.Maui.Controls.Maps package, which NuGet does not serve here.
using Microsoft.Maui.Maps;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2021/maui/maps", "Microsoft.Maui.Controls.Maps")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2021/maui/maps", "Microsoft.Maui.Maps")]

namespace Microsoft.Maui.Controls.Maps;

/// <summary>
/// A map view. Drawing the map tiles is the platform map's work; this host has no map platform, so
/// the view keeps the settings it is given and VisibleRegion stays unset.
/// </summary>
public class Map : View
{
    public static readonly BindableProperty MapTypeProperty =
        BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);

    public static readonly BindableProperty IsShowingUserProperty =
        BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

    public MapType MapType
    {
        get => (MapType)GetValue(MapTypeProperty);
        set => SetValue(MapTypeProperty, value);
    }

    public bool IsShowingUser
    {
        get => (bool)GetValue(IsShowingUserProperty);
        set => SetValue(IsShowingUserProperty, value);
    }

    /// <summary>
    /// The area the platform map currently shows.
    /// </summary>
    public MapSpan VisibleRegion { get; private set; }
}
