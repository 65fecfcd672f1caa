/*
 * Builds the item template for SearchPage's message rows: a horizontal row with a warning icon in
 * the disabled foreground colour, followed by a bold, single-line message in the error colour.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.UI;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.Maps.Pages.Views;

public partial class SearchPage : ContentPage
{
    private static DataTemplate CreateMessageTemplate()
    {
        // The factory lambda runs once for each item the template is used for, so every item gets
        // its own layout, icon and label.
        return new DataTemplate(() =>
        {
            var layout = new HorizontalStackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(16, 0),
                Spacing = 16
            };

            var iconSource = new FontImageSource
            {
                FontFamily = "GenFont",
                Glyph = (string)((IMarkupExtension)new IconExtension { Source = Icons.Warning }).ProvideValue(null),
                Size = 24
            };
            // Uses a dynamic resource so the icon colour follows runtime theme changes.
            iconSource.SetDynamicResource(FontImageSource.ColorProperty, "ForegroundDisabledColor");

            var icon = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                Source = iconSource
            };
            layout.Children.Add(icon);

            var messageLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // The "." path binds to the item itself rather than to one of its properties, so each
            // item is the message text.
            messageLabel.SetBinding(Label.TextProperty, new Binding("."));
            messageLabel.SetDynamicResource(Label.TextColorProperty, "ErrorColor");
            messageLabel.VerticalOptions = LayoutOptions.Center;
            layout.Children.Add(messageLabel);

            return layout;
        });
    }
}
