/*
 * Builds in code the row template for a list of step options: each row shows the item's Name, a
 * check icon that is visible when IsSelected is true, and a bottom separator whose visibility
 * comes from IsLast. Tapping a row sends that row's item to SelectOptionCommand on the nearest
 * ancestor binding context of type ProceduresPageViewModel. FindStaticResource supplies the
 * separator's converter by checking the page's resources first, then the application's.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Components;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.MissionControl.Pages.Views;

public partial class ProceduresPage : ContentPage
{
    private DataTemplate CreateStepOptionItemTemplate()
    {
        return new DataTemplate(() =>
        {
            var grid = new ExtendedGrid { Padding = new Thickness(8, 0) };
            grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundColorLight");

            var tapGesture = new TapGestureRecognizer();
            // A row's binding context is the option item, so the command must be found by walking
            // up to an ancestor whose binding context is the view model.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("SelectOptionCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ProceduresPageViewModel))));
            // The "." path passes the whole option item as the command parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            grid.GestureRecognizers.Add(tapGesture);

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });

            // This otherwise empty 44-high BoxView in column 0 sets the row's minimum height.
            grid.Children.Add(new BoxView { HeightRequest = 44, VerticalOptions = LayoutOptions.Center });

            var nameLabel = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 8)
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            nameLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
            grid.Children.Add(nameLabel);

            var checkIcon = new FontImageSource
            {
                FontFamily = "GenFont",
                Glyph = (string)((IMarkupExtension)new IconExtension { Source = Icons.Check }).ProvideValue(null),
                Size = 24
            };
            checkIcon.SetDynamicResource(FontImageSource.ColorProperty, "Accent");

            var selectedImage = new Image
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Source = checkIcon
            };
            Grid.SetColumn(selectedImage, 1);
            selectedImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected"));
            grid.Children.Add(selectedImage);

            // The -24 right margin stretches the line past the grid's right edge.
            var separator = new BoxView
            {
                Margin = new Thickness(0, 0, -24, 0),
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumnSpan(separator, 2);
            separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "SeparatorColor");
            separator.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsLast", converter: (IValueConverter)FindStaticResource("NotConverter")));
            grid.Children.Add(separator);

            return grid;
        });
    }

    private object FindStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;

        // Page resources take precedence over application ones. The result is null when there is
        // no current application or the key is absent.
        return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
    }
}
