using Lantedor.Client.Enums;
using Lantedor.Mobile.UI;

namespace Lantedor.Mobile.Maps.Pages;

/// <summary>
/// The map buttons laid out for Android: a column at the bottom right that moves up with the
/// drawer, so the drawer never covers it. Its binding context is the <see cref="MapControlButtons"/>
/// that hosts it.
/// </summary>
public sealed class MapControlButtonsAndroid : ContentView
{
    public MapControlButtonsAndroid()
    {
        Content = MapControlButtonsLayout.Create();
    }

    /// <summary>
    /// Lifts the buttons by the height of the open drawer.
    /// </summary>
    public Task OnDrawerHeightChanged(double drawerHeight)
        => Dispatcher.DispatchAsync(() => TranslationY = -Math.Max(0d, drawerHeight));
}

/// <summary>
/// The map buttons laid out for iOS (and every other platform): a column at the bottom right.
/// Its binding context is the <see cref="MapControlButtons"/> that hosts it.
/// </summary>
public sealed class MapControlButtonsIOS : ContentView
{
    public MapControlButtonsIOS()
    {
        Content = MapControlButtonsLayout.Create();
    }
}

/// <summary>
/// The column of map buttons both layouts show: presets, map type, zoom in and out, and the
/// location tracking; each shows only when the map offers it, and none in preview mode.
/// </summary>
internal static class MapControlButtonsLayout
{
    public static View Create()
    {
        var column = new VerticalStackLayout
        {
            Spacing = 8,
            Margin = new Thickness(12),
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.End
        };
        column.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(MapControlButtons.IsPreviewMode), converter: new Lantedor.Mobile.UI.Converters.NotConverter()));

        column.Children.Add(CreateButton("btnMapPresets", Icons.Bookmark, nameof(MapControlButtons.ShowPresetsCommand), nameof(MapControlButtons.HasPresets), null));
        column.Children.Add(CreateButton("btnMapType", Icons.Map, nameof(MapControlButtons.ToggleMapTypeChangeCommand), nameof(MapControlButtons.HasSupportForSatelliteMap), null));
        column.Children.Add(CreateButton("btnZoomIn", Icons.Plus, nameof(MapControlButtons.ZoomInCommand), nameof(MapControlButtons.IsLeafletMap), nameof(MapControlButtons.CanZoomIn)));
        column.Children.Add(CreateButton("btnZoomOut", Icons.Minus, nameof(MapControlButtons.ZoomOutCommand), nameof(MapControlButtons.IsLeafletMap), nameof(MapControlButtons.CanZoomOut)));
        column.Children.Add(CreateButton("btnTracking", Icons.Location, nameof(MapControlButtons.ToggleTrackingCommand), null, nameof(MapControlButtons.CanToggleTracking)));

        return column;
    }

    private static Button CreateButton(string styleId, Icons icon, string commandPath, string visiblePath, string enabledPath)
    {
        var button = new Button
        {
            StyleId = styleId,
            AutomationId = styleId,
            FontFamily = "GenFont",
            FontSize = 22,
            WidthRequest = 48,
            HeightRequest = 48,
            Text = (string)new IconExtension { Source = icon }.ProvideValue(null)
        };
        button.SetDynamicResource(Button.TextColorProperty, "ForegroundColor");
        button.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundColor");
        button.SetBinding(Button.CommandProperty, new Binding(commandPath));
        if (visiblePath is not null)
            button.SetBinding(VisualElement.IsVisibleProperty, new Binding(visiblePath));
        if (enabledPath is not null)
            button.SetBinding(VisualElement.IsEnabledProperty, new Binding(enabledPath));
        return button;
    }
}
