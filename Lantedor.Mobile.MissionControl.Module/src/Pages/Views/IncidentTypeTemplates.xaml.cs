/*
 * Builds the visual for one row in a list of incident types: an icon image followed by a name
 * label, laid out horizontally. Tapping a row runs ChooseIncidentTypeCommand from the page's view
 * model, with the row's data item as the parameter. The icon converter is looked up first in
 * parentValues, then in application resources. parentValues must be assigned before
 * LoadDataTemplate runs.
 */
using System.Collections.Generic;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Components;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace Lantedor.Mobile.MissionControl.Pages.Views
{
    public partial class IncidentTypeListPage : ContentPage
    {
        private sealed partial class TypeTemplateLoader
        {
            /// <summary>
            /// Searched in array order, so earlier elements take precedence for a shared resource
            /// key.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var row = new HorizontalStackLayout
                {
                    StyleClass = new List<string>
                    {
                        "CellPadding",
                        "RowSize"
                    }
                };
                // Gives each row its own name scope, so names inside one row do not clash with
                // those in other rows.
                NameScope.SetNameScope(row, new NameScope());
                row.SetValue(TapGesture.AnimatedProperty, false);
                // The command is taken from the nearest ancestor whose binding context is an
                // IncidentTypeListPageViewModel, not from the row's own item.
                row.SetBinding(TapGesture.CommandProperty, new Binding(
                    "ChooseIncidentTypeCommand",
                    BindingMode.OneTime,
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(IncidentTypeListPageViewModel))));
                // Path "." passes the whole data item of the row.
                row.SetBinding(TapGesture.CommandParameterProperty, new Binding(".", BindingMode.OneTime));

                var image = new Image
                {
                    Margin = new Thickness(0.0, 0.0, 10.0, 0.0),
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 24.0
                };
                // Resolved once per row creation; a missing converter key raises
                // KeyNotFoundException here.
                image.SetBinding(Image.SourceProperty, new Binding(
                    "Icon",
                    converter: (IValueConverter)FindResource("IconToImageConverter")));
                image.VerticalOptions = LayoutOptions.Center;
                image.WidthRequest = 24.0;
                row.Children.Add(image);

                var name = new ExtendedLabel
                {
                    Margin = new Thickness(0.0, 0.0, 10.0, 0.0)
                };
                name.SetBinding(Label.TextProperty, new Binding("Name"));
                // A dynamic resource, so the color updates when the ForegroundColor resource
                // changes at runtime.
                name.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
                name.VerticalOptions = LayoutOptions.Center;
                row.Children.Add(name);

                return row;
            }

            private object FindResource(string key)
            {
                foreach (var value in parentValues)
                {
                    if (value is VisualElement element && element.Resources.TryGetValue(key, out var resource))
                    {
                        return resource;
                    }
                }

                // Application-wide resources are used only when no element in parentValues has the
                // key.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appResource))
                {
                    return appResource;
                }

                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
