/*
 * Builds in code the row shown for each incident type: an icon, a name label and a trailing
 * chevron laid out side by side, with a tap bound to the page view model's category command.
 * LoadDataTemplate creates the views and bindings, and FindResource supplies the icon converter,
 * checking the page's resources before the application's.
 */
using Lantedor.Mobile.MissionControl.Data;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Components;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.MissionControl.Pages.Views;

public partial class IncidentTypeListPage : ContentPage
{
    private object LoadDataTemplate()
    {
        var icon = new Image
        {
            Margin = new Thickness(0, 0, 10, 0),
            Aspect = Aspect.AspectFit,
            HeightRequest = 24,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 24
        };
        // If the key is found nowhere or is not an IValueConverter, the cast yields null and the
        // icon binding runs without a converter.
        icon.SetBinding(Image.SourceProperty, new Binding(nameof(IncidentTypeItem.Icon), converter: FindResource("IconToImageConverter") as IValueConverter));

        var name = new ExtendedLabel
        {
            Margin = new Thickness(0, 0, 10, 0),
            VerticalOptions = LayoutOptions.Center
        };
        name.SetBinding(Label.TextProperty, new Binding(nameof(IncidentTypeItem.Name)));
        // A dynamic resource, so the text color follows later changes to "ForegroundColor" without
        // rebuilding the row.
        name.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");

        var chevronSource = new FontImageSource
        {
            FontFamily = "GenFont",
            Glyph = (string)((IMarkupExtension)new IconExtension { Source = Lantedor.Client.Enums.Icons.ChevronRight }).ProvideValue(null!),
            Size = 12
        };
        chevronSource.SetDynamicResource(FontImageSource.ColorProperty, "ForegroundColorSecondary");

        var chevron = new Image
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center,
            Source = chevronSource
        };

        var row = new HorizontalStackLayout
        {
            StyleClass = ["CellPadding", "RowSize"],
            Children =
            {
                icon,
                name,
                chevron
            }
        };
        row.SetValue(TapGesture.AnimatedProperty, false);
        // The command lives on the page view model, not on the item, so the binding walks up to
        // the nearest ancestor binding context of type IncidentTypeListPageViewModel; OneTime
        // resolves it once and does not track later changes.
        row.SetBinding(TapGesture.CommandProperty, new Binding(
            nameof(IncidentTypeListPageViewModel.ChooseCategoryCommand),
            BindingMode.OneTime,
            source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(IncidentTypeListPageViewModel))));
        // "." passes the row's own binding context, the list item, so the command receives the
        // tapped entry.
        row.SetBinding(TapGesture.CommandParameterProperty, new Binding(".", BindingMode.OneTime));

        return row;
    }

    private object? FindResource(string key)
    {
        // Page resources take precedence over application resources when both define the key.
        if (Resources.TryGetValue(key, out var value))
            return value;

        // Null when there is no current application or neither dictionary contains the key.
        return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
    }
}
