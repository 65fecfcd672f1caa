/*
 * Builds a data template for a disabled tile: an empty, fixed-size rounded border inside a
 * disabled vertical stack.
 */
namespace Lantedor.Mobile.AccessControl.Pages.Views;

using Lantedor.Mobile.Core.Mvvm;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;

using Lantedor.Mobile.AccessControl.Pages.ViewModels;

public partial class DoorMonitoringPage : Microsoft.Maui.Controls.ContentPage
{
    private static DataTemplate CreateDisabledTileTemplate()
    {
        // The factory runs each time content is created, so every item gets its own border and
        // layout.
        return new DataTemplate(() =>
        {
            var tile = new Border
            {
                Padding = new Thickness(0),
                HeightRequest = 100,
                WidthRequest = 90,
                StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) },
            };
            // A dynamic resource lets the background follow runtime changes to that resource.
            tile.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundColorLight");

            // Disabling the stack also disables the border it holds.
            var layout = new VerticalStackLayout
            {
                Margin = new Thickness(3, 5, 2, 0),
                IsEnabled = false,
            };
            layout.Children.Add(tile);

            return layout;
        });
    }
}
