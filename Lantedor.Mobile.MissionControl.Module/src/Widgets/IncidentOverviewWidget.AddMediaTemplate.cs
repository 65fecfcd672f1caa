/*
 * Builds in code a data template holding an add-media icon button inside a grid. The grid's
 * visibility, the button's enabled state and its command come from bindings on the item's data
 * context, while colours, converters and size come from resources. FindStaticResource looks up
 * each static resource, first on the widget and then on the application.
 */
using System.Collections.Generic;
using Lantedor.Client.Enums;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;

namespace Lantedor.Mobile.MissionControl.Widgets;

public partial class IncidentOverviewWidget : Widget
{
    /// <summary>
    /// The loader method is passed as a factory, so each use of the template builds a fresh grid
    /// and button.
    /// </summary>
    private DataTemplate CreateAddMediaTemplate() => new DataTemplate(LoadAddMediaTemplate);

    private object LoadAddMediaTemplate()
    {
        var grid = new ExtendedGrid();
        // The grid is visible only when MultiBooleanAndConverter combines the count-converted
        // DocumentsAttachedCount and CanAddMediaCommand into true.
        grid.SetBinding(VisualElement.IsVisibleProperty, new MultiBinding
        {
            Converter = (IMultiValueConverter)FindStaticResource("MultiBooleanAndConverter"),
            Bindings = new List<BindingBase>
            {
                new Binding("DocumentsAttachedCount",
                    converter: (IValueConverter)FindStaticResource("CountToBooleanConverter")),
                new Binding("CanAddMediaCommand")
            }
        });

        var addMediaButton = new IconLabelButton();
        addMediaButton.Icon = (string)((IMarkupExtension)new IconExtension { Source = Icons.AddMedium }).ProvideValue(null);
        addMediaButton.SetDynamicResource(IconLabelButton.BorderColorProperty, "Accent");
        addMediaButton.SetDynamicResource(IconLabelButton.BgColorProperty, "BackgroundColorIconLight");
        addMediaButton.HorizontalOptions = LayoutOptions.Start;
        addMediaButton.VerticalOptions = LayoutOptions.Start;

        // Enabled state follows CountLowerOrEqualTo9Converter applied to the attached count. When
        // the bound value is null, the string "False" is supplied instead.
        addMediaButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("DocumentsAttachedCount",
            converter: (IValueConverter)FindStaticResource("CountLowerOrEqualTo9Converter"))
        {
            TargetNullValue = "False"
        });

        // Width and height both use MediaRowHeight, giving a square button. The cast throws if
        // that resource is not a double.
        addMediaButton.HeightRequest = (double)FindStaticResource("MediaRowHeight");
        addMediaButton.WidthRequest = (double)FindStaticResource("MediaRowHeight");

        addMediaButton.SetBinding(IconLabelButton.CommandProperty, new Binding("AddMediaCommand"));
        addMediaButton.Padding = new Thickness(0);
        // Android gets an 8 right margin, iOS gets 8 right and 1 bottom, and other platforms get
        // none.
        addMediaButton.Margin = DeviceInfo.Platform == DevicePlatform.Android
            ? new Thickness(0, 0, 8, 0)
            : DeviceInfo.Platform == DevicePlatform.iOS
                ? new Thickness(0, 0, 8, 1)
                : new Thickness(0);

        grid.Children.Add(addMediaButton);
        return grid;
    }

    /// <summary>
    /// The widget's own Resources win over the application's. A key found in neither throws
    /// KeyNotFoundException instead of returning null.
    /// </summary>
    private object FindStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return value;
        }

        throw new KeyNotFoundException($"Resource '{key}' not found.");
    }
}
