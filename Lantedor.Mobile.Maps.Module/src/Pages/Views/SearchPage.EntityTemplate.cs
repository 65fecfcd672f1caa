/*
 * Builds, in code, the item template for the page's result list. Each item becomes a three-column
 * grid: an icon or image, a title with optional details, and a distance, above a one-unit
 * separator row. Every element reads its content from the item's Text, Details, Icon, Image and
 * Distance properties through one-way bindings, several of them passed through converters from the
 * application resources. A tap anywhere on the row hands the item itself to the
 * SelectResultCommand of the SearchPageViewModel found among the row's ancestors.
 */
using Lantedor.Mobile.Maps.Pages.ViewModels;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.Maps.Pages.Views
{
    public partial class SearchPage : ContentPage
    {
        /// <summary>
        /// Returns a new DataTemplate whose factory lambda runs each time the template is
        /// instantiated, so every element, binding and trigger below is created again for each row.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    StyleClass = new List<string> { "RowSize" },
                    BackgroundColor = Colors.Transparent,
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };

                // Tap gesture to select result
                var tapGesture = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // The row's binding context is the item, so the command is resolved by walking up
                // to the nearest ancestor whose BindingContext is a SearchPageViewModel. Without
                // the relative source the binding would look for SelectResultCommand on the item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("SelectResultCommand",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(SearchPageViewModel)),
                        mode: BindingMode.OneWay));

                // Path "." passes the whole bound item, not one of its properties, as the command
                // parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                grid.GestureRecognizers.Add(tapGesture);

                // Define grid columns and rows
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto }); // Icon
                // The star column takes whatever width the two auto-sized columns leave, so long
                // texts wrap inside it.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star }); // Texts
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto }); // Distance

                // Rows 0 and 1 split the remaining height equally between title and details. Row 2
                // is fixed at one unit high and holds only the separator.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                // Font icon column
                var iconImage = new Image
                {
                    Margin = new Thickness(16, 0),
                    HeightRequest = 24,
                    HorizontalOptions = LayoutOptions.Start
                };
                // The icon spans both text rows so it stays vertically centred on the whole row
                // whether or not details are shown.
                Grid.SetRow(iconImage, 0);
                Grid.SetRowSpan(iconImage, 2);
                Grid.SetColumn(iconImage, 0);
                // The converter is fetched by key from Application.Current each time a row is
                // built. If that resource is not an IValueConverter, the as-cast leaves the
                // binding without a converter.
                iconImage.SetBinding (IsVisibleProperty, new Binding("Icon", mode: BindingMode.OneWay, converter: Application.Current!.Resources["IsNotNullToBooleanConverter"] as IValueConverter));


                iconImage.VerticalOptions = LayoutOptions.Center;
                iconImage.WidthRequest = 24;

                var iconSource = new FontImageSource
                {
                    FontFamily = "GenFont"
                };
                // The glyph comes from passing Icon through the IconConverter resource and is
                // drawn in the GenFont font family.
                iconSource.SetBinding(FontImageSource.GlyphProperty, new Binding ("Icon", mode: BindingMode.OneWay, converter: Application.Current!.Resources["IconConverter"] as IValueConverter));
                // A dynamic resource, so the glyph colour follows later changes to ForegroundColor
                // without rebuilding the row.
                iconSource.SetDynamicResource(FontImageSource.ColorProperty, "ForegroundColor");
                iconImage.Source = iconSource;
                grid.Children.Add(iconImage);

                // A second image occupies the same cell as the font icon. Each one's visibility is
                // bound to its own property, Icon or Image, so what appears depends on which of
                // the two the item sets.
                var imageIcon = new Image
                {
                    Margin = new Thickness(16, 0),
                    HeightRequest = 24,
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetRow(imageIcon, 0);
                Grid.SetRowSpan(imageIcon, 2);
                Grid.SetColumn(imageIcon, 0);
                
                imageIcon.SetBinding(IsVisibleProperty, new Binding("Image", mode: BindingMode.OneWay, converter: Application.Current!.Resources["IsNotNullToBooleanConverter"] as IValueConverter));
                imageIcon.SetBinding(Image.SourceProperty, new Binding("Image", mode: BindingMode.OneWay));

                imageIcon.VerticalOptions = LayoutOptions.Center;
                imageIcon.WidthRequest = 24;
                grid.Children.Add(imageIcon);

                // Text column
                var textLabel = new ExtendedLabel
                {
                    Margin = new Thickness(8, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.WordWrap,
                    MaxLines = 2
                };
                Grid.SetRow(textLabel, 0);
                Grid.SetColumn(textLabel, 1);

                textLabel.SetBinding(ExtendedLabel.TextProperty, new Binding("Text", mode: BindingMode.OneWay));
                textLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
                textLabel.VerticalOptions = LayoutOptions.CenterAndExpand;

                // The style holds the default RowSpan of 1 and a trigger that raises it to 2.
                // Keeping the default in a style setter lets the trigger's value be undone when
                // its condition stops holding.
                var style = new Style(typeof(ExtendedLabel));
                // Fires when the StringLengthGreaterThanConverter, given the parameter "30", turns
                // Text into a value equal to "True". The title then shrinks from the Small to the
                // Micro named size.
                var trigger = new DataTrigger(typeof(ExtendedLabel))
                {
                    Binding = new Binding ("Text", mode: BindingMode.OneWay, converter: Application.Current!.Resources["StringLengthGreaterThanConverter"] as IValueConverter, converterParameter: "30"),
                    Value = "True"
                };
                trigger.Setters.Add(new Setter
                {
                    Property = Label.FontSizeProperty,
                    Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                });
                textLabel.Triggers.Add(trigger);
                // When Details converts to a value equal to "False", the title spans both text
                // rows and takes the space of the hidden details label.
                var dataTrigger = new DataTrigger(typeof(ExtendedLabel))
                {
                    Binding = new Binding("Details", mode: BindingMode.OneWay, converter: Application.Current!.Resources["IsStringNotEmptyToBooleanConverter"] as IValueConverter),
                    Value = "False"
                };
                dataTrigger.Setters.Add(new Setter
                {
                    Property = Grid.RowSpanProperty,
                    Value = 2
                });
                style.Triggers.Add(dataTrigger);

                var setterTrigger = new Setter
                {
                    Property = Grid.RowSpanProperty,
                    Value = 1
                };
                style.Setters.Add(setterTrigger);
                textLabel.Style = style;

                grid.Children.Add(textLabel);

                // Details label
                var detailsLabel = new ExtendedLabel
                {
                    Margin = new Thickness(8, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.WordWrap,
                    MaxLines = 2,
                    Opacity = 0.5
                };
                // Details sit in row 1 under the title. They are shown or hidden through the same
                // converter the title's row-span trigger uses, which keeps the two in step.
                Grid.SetRow(detailsLabel, 1);
                Grid.SetColumn(detailsLabel, 1);
                detailsLabel.SetBinding(IsVisibleProperty, new Binding("Details", mode: BindingMode.OneWay, converter: Application.Current!.Resources["IsStringNotEmptyToBooleanConverter"] as IValueConverter));
                detailsLabel.SetBinding(ExtendedLabel.TextProperty, new Binding("Details", mode: BindingMode.OneWay));
                detailsLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
                detailsLabel.VerticalOptions = LayoutOptions.CenterAndExpand;

                // Long details are judged by the same converter and "30" parameter as the title,
                // but drop to a fixed 8.0 font size rather than a named size.
                var longDetailsTrigger = new DataTrigger(typeof(ExtendedLabel))
                {
                    Binding = new Binding("Details", mode: BindingMode.OneWay, converter: Application.Current!.Resources["StringLengthGreaterThanConverter"] as IValueConverter, converterParameter: "30"),
                    Value = "True"
                };
                longDetailsTrigger.Setters.Add(new Setter
                {
                    Property = Label.FontSizeProperty,
                    Value = 8.0,
                });
                detailsLabel.Triggers.Add(longDetailsTrigger);

                grid.Children.Add(detailsLabel);

                // Distance column
                var tailLabel = new Label
                {
                    Margin = new Thickness(0, 0, 8, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalOptions = LayoutOptions.End
                };
                // The distance spans both text rows in the right-hand auto column so it centres on
                // the row.
                Grid.SetRow(tailLabel, 0);
                Grid.SetRowSpan(tailLabel, 2);
                Grid.SetColumn(tailLabel, 2);
                tailLabel.SetBinding(IsVisibleProperty, new Binding("Distance", converter: Application.Current!.Resources["IsNotNullToBooleanConverter"] as IValueConverter));
                // The value is formatted by the DistanceConverter resource and then wrapped in
                // parentheses by the string format. Visibility is bound separately on the line
                // above.
                tailLabel.SetBinding(Label.TextProperty, new Binding("Distance", converter: Application.Current!.Resources["DistanceConverter"] as IValueConverter, stringFormat: "({0:2})", mode: BindingMode.OneWay));
                tailLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundDisabledColor");
                tailLabel.VerticalOptions = LayoutOptions.Center;

                grid.Children.Add(tailLabel);

                // Separator
                var separator = new BoxView();
                // The separator fills the one-unit row 2 across all three columns, drawing a line
                // in SeparatorColor under each row.
                Grid.SetRow(separator, 2);
                Grid.SetColumn(separator, 0);
                Grid.SetColumnSpan(separator, 3);
                separator.SetDynamicResource(BackgroundColorProperty, "SeparatorColor");
                grid.Children.Add(separator);

                // The grid is the template's root, so it becomes the row's view and carries the
                // tap gesture for the whole row.
                return grid;
            });
        }
    }
}
