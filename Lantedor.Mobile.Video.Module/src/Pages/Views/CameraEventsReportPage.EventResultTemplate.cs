/*
 * Builds the item template for camera event results as a Tile whose tap runs the page view model's
 * GoToVideoCommand with the event item itself. Its icon, text and time come through converters
 * looked up by key, first in page resources, then in application resources.
 */
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Video.Pages.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Lantedor.Mobile.Windows.Controls.Controls;
using Lantedor.Mobile.UI.Behaviors;

namespace Lantedor.Mobile.Video.Pages.Views
{
    public partial class CameraEventsReportPage
    {
        private DataTemplate CreateEventResultTemplate()
        {
            // The factory runs once per displayed item, so each row gets its own Tile.
            return new DataTemplate(() =>
            {
                var tile = new Tile();
                tile.SetValue(Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(8));
                tile.VerticalOptions = LayoutOptions.Center;
                tile.HorizontalOptions = LayoutOptions.FillAndExpand;
                tile.SetValue(TapGesture.AnimatedProperty, false);

                // The item's own context lacks this command, so the binding climbs to the ancestor
                // whose BindingContext is the page view model.
                tile.SetBinding(TapGesture.CommandProperty,
                    new Binding("GoToVideoCommand",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(CameraEventsReportPageViewModel))));
                tile.SetBinding(TapGesture.CommandParameterProperty, new Binding("."));

                // OneTime bindings are read once when the tile binds; only Thumbnail is OneWay, so
                // a later thumbnail change still appears.
                tile.SetBinding(Tile.IconProperty,
                    new Binding("EventType", BindingMode.OneTime, GetConverter("EventTypeToIconStringConverter")));
                tile.SetBinding(Tile.InfoCommandProperty,
                    new Binding("InfoCommand", BindingMode.OneTime));
                tile.SetBinding(Tile.MainTextProperty,
                    new Binding("Message", BindingMode.OneTime, GetConverter("BookmarkMessageToDetailsConverter")));
                tile.SetBinding(Tile.SecondaryTextProperty,
                    new Binding("Timestamp", BindingMode.OneTime, GetConverter("SmartTimeConverter")));
                tile.SetBinding(Tile.ThumbnailProperty,
                    new Binding("Thumbnail", BindingMode.OneWay));

                return tile;
            });
        }

        private IValueConverter GetConverter(string key)
        {
            // When Application.Current is null, the ?? false ends the check as a miss.
            if (Resources.TryGetValue(key, out var value) ||
                (Application.Current?.Resources.TryGetValue(key, out value) ?? false))
            {
                // A resource that is not a converter yields null, as does a missing key, and the
                // binding then shows the raw value.
                return value as IValueConverter;
            }

            return null;
        }
    }
}
