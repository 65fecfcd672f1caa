/*
 * Builds the row shown for one hotlist entry: a 20-unit circle whose fill is bound to the entry's
 * colour string through a converter looked up by key, followed by a label bound to its name. The
 * converter lookup checks parent elements' resources before the application's.
 */
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace Lantedor.Mobile.AlprImageManager.Components.Widgets.PlateReadResult;

public partial class PlateReadResultWidget : Widget
{
    private sealed partial class HotlistItemTemplate
    {
        internal object LoadDataTemplate()
        {
            var layout = new HorizontalStackLayout
            {
                Spacing = 8
            };

            var ellipse = new Ellipse();
            // If the key is found nowhere, the lookup returns null, the cast still succeeds, and
            // the binding runs without a converter.
            ellipse.SetBinding(Shape.FillProperty, new Binding(nameof(HotlistInfo.Color), converter: (IValueConverter)FindStaticResource("StringToBrushConverter")));
            ellipse.HorizontalOptions = LayoutOptions.Center;
            ellipse.VerticalOptions = LayoutOptions.Center;
            ellipse.WidthRequest = 20;
            ellipse.HeightRequest = 20;
            layout.Children.Add(ellipse);

            var label = new ExtendedLabel();
            label.HorizontalOptions = LayoutOptions.Start;
            label.FontFamily = "GenFont";
            label.FontSize = Device.GetNamedSize(NamedSize.Medium, label.GetType());
            // A dynamic resource, so the text colour follows later changes to the ForegroundColor
            // entry.
            label.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
            label.SetBinding(Label.TextProperty, new Binding(nameof(HotlistInfo.Name)));
            layout.Children.Add(label);

            return layout;
        }

        private object FindStaticResource(string key)
        {
            if (parentValues != null)
            {
                // Parent values are checked in order, so the first element holding the key wins
                // over later ones and over the application.
                foreach (var value in parentValues)
                {
                    if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                    {
                        return resource;
                    }
                }
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationResource))
            {
                return applicationResource;
            }

            return null;
        }
    }
}
