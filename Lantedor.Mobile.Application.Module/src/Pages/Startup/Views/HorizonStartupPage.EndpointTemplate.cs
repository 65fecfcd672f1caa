/*
 * Builds, in code, the layout for one endpoint row on the startup page: a grid with a rounded
 * background, a bold name, a one-line address and a chevron icon. Tapping the row runs a selection
 * command on the page's view model and passes the row's PortalUrl. Sizes, margins and corner
 * radius are read once at build time through FindStaticResource. Colours and the arrow size use
 * dynamic resources, so they follow later resource changes.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Application.Pages.Startup.ViewModels;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Behaviors;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.Application.Pages.Startup.Views
{
    public partial class HorizonStartupPage : ContentPage
    {
        private sealed partial class EndpointTemplate
        {
            /// <summary>
            /// Returns the finished grid typed as object. Its plain bindings resolve against each
            /// item's own binding context, which is expected to expose DisplayName and PortalUrl.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The 8* and 2* columns split the width 80/20, so a 300-wide row gives 240 for the
                // text and 60 for the arrow. The two star rows share the height equally.
                var grid = new Grid
                {
                    HeightRequest = FindStaticResource<double>("EndpointCellHeight"),
                    RowDefinitions =
                    {
                        new RowDefinition(GridLength.Star),
                        new RowDefinition(GridLength.Star)
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition(new GridLength(8, GridUnitType.Star)),
                        new ColumnDefinition(new GridLength(2, GridUnitType.Star))
                    }
                };

                // The row's binding context is the endpoint item, so the command is found by
                // walking up to the first ancestor whose BindingContext is a
                // HorizonStartupPageViewModel.
                var selectionSource = new RelativeBindingSource(
                    RelativeBindingSourceMode.FindAncestorBindingContext,
                    typeof(HorizonStartupPageViewModel));
                grid.SetBinding(TapGesture.CommandProperty, new Binding("HorizonPortalSelectedCommand", source: selectionSource));
                // Has no explicit source, so it reads PortalUrl from the row's own item.
                grid.SetBinding(TapGesture.CommandParameterProperty, new Binding("PortalUrl"));
                grid.SetValue(TapGesture.AnimatedProperty, false);

                var background = new Border
                {
                    Margin = FindStaticResource<Thickness>("EndpointCellBackgroundMargins"),
                    StrokeShape = new RoundRectangle
                    {
                        CornerRadius = FindStaticResource<CornerRadius>("EndpointCellBackgroundCornerRadius")
                    }
                };
                // Spans every row and column so the background covers the whole cell. It is added
                // first so the labels and arrow are drawn on top of it.
                Grid.SetRowSpan(background, 2);
                Grid.SetColumnSpan(background, 2);
                background.SetDynamicResource(VisualElement.BackgroundColorProperty, "HorizonSelectionBackground");
                grid.Children.Add(background);

                var nameLabel = new Label
                {
                    Padding = FindStaticResource<Thickness>("EndpointLabelPadding"),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.Start
                };
                // Sits in the top row, pushed to its bottom edge. The address below is pushed to
                // the top of its row, so the two lines meet near the middle of the cell.
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, new Binding("DisplayName"));
                nameLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
                grid.Children.Add(nameLabel);

                var urlLabel = new Label
                {
                    Padding = FindStaticResource<Thickness>("EndpointLabelPadding"),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetRow(urlLabel, 1);
                Grid.SetColumn(urlLabel, 0);
                urlLabel.SetBinding(Label.TextProperty, new Binding("PortalUrl"));
                urlLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
                grid.Children.Add(urlLabel);

                // Spans both rows of the narrow right column and is centred vertically.
                var arrow = new Image
                {
                    Margin = new Thickness(16, 0),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRowSpan(arrow, 2);
                Grid.SetColumn(arrow, 1);
                arrow.SetDynamicResource(VisualElement.WidthRequestProperty, "NavigationArrowSize");

                // Runs the IconExtension markup extension directly, with no service provider, and
                // casts its result to the glyph string.
                var arrowSource = new FontImageSource
                {
                    FontFamily = "GenFont",
                    Glyph = (string)((IMarkupExtension)new IconExtension { Source = Icons.ChevronRight }).ProvideValue(null)
                };
                // Shares its key with the image width, so the glyph and its box stay the same
                // size.
                arrowSource.SetDynamicResource(FontImageSource.SizeProperty, "NavigationArrowSize");
                arrowSource.SetDynamicResource(FontImageSource.ColorProperty, "ForegroundColorSecondary");
                arrow.Source = arrowSource;
                grid.Children.Add(arrow);

                return grid;
            }

            /// <summary>
            /// Checks each entry of parentValues in order and uses the first VisualElement whose
            /// Resources hold the key with a value of type T. Entries that are not VisualElements,
            /// or that hold the wrong type, are skipped. Next it checks the application resources.
            /// If both fail it returns default(T), which is 0.0 for a double or a zero Thickness.
            /// </summary>
            private T FindStaticResource<T>(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element
                            && element.Resources.TryGetValue(key, out var value)
                            && value is T typed)
                        {
                            return typed;
                        }
                    }
                }

                // When no application is running this is null, and the lookup falls through to the
                // default value.
                var application = Microsoft.Maui.Controls.Application.Current;
                if (application != null
                    && application.Resources.TryGetValue(key, out var applicationValue)
                    && applicationValue is T applicationTyped)
                {
                    return applicationTyped;
                }

                return default;
            }
        }
    }
}
