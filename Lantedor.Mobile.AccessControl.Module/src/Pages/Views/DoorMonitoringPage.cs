/*
 * Builds, in code, the visual tree for one door access event tile: a rounded 90 by 100 border
 * holding a grid with a door icon button, a small read marker and a thin bottom banner, with a
 * centred time label beneath. Each element binds to properties of the item in its binding context,
 * while the icon's command comes from the page view model found up the tree and receives that item
 * as its parameter. Most colours are dynamic resources, but the banner colour and converters are
 * read once from application resources when the tree is built.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.AccessControl.Components.Data;
using Lantedor.Mobile.AccessControl.Pages.ViewModels;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Effects;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Resources;
using Microsoft.Maui.Controls.Shapes;

namespace Lantedor.Mobile.AccessControl.Pages.Views
{
    public partial class DoorMonitoringPage : ContentPage
    {
        #region Methods

        /// <summary>
        /// Creates a new, separate control tree on every call, so each item gets its own elements,
        /// and returns it as object.
        /// </summary>
        object LoadDataTemplate()
        {
            var template = new VerticalStackLayout
            {
                Margin = new Thickness(3,5,2,0)
            };
            template.SetDynamicResource(BackgroundColorProperty, "BackgroundColor");
            // In the Selected state the background switches to the Accent resource; entering
            // Normal removes that setter, so the BackgroundColor resource applies again.
            VisualStateManager.SetVisualStateGroups(template, new VisualStateGroupList
                {
                    new VisualStateGroup
                    {
                        Name = "CommonStates",
                        States =
                        {
                            new VisualState { Name = "Normal" },
                            new VisualState
                            {
                                Name = "Selected",
                                Setters =
                                {
                                    new Setter { Property = BackgroundColorProperty, Value = new Microsoft.Maui.Controls.Internals.DynamicResource("Accent") }
                                }
                            }
                        }
                    }
                }
            );

            var border = new Border
            {
                StrokeShape = new RoundRectangle
                {
                    CornerRadius = 10
                },
                Padding = new Thickness(0, 0, 0, 0),
                HeightRequest = 100,
                WidthRequest = 90
            };
            
            // Star sizes are relative, so the columns take 80% and 20% of the width and the rows
            // 95% and 5% of the height; with the border's 100 height and zero padding, the banner
            // row is about 5 units tall.
            var drawerGrid  = new Grid()
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(0.95, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.05, GridUnitType.Star) }
                }
            };
            drawerGrid.SetDynamicResource(BackgroundColorProperty, "DrawerBackcolor");
            drawerGrid.SetValue(RoundCornersEffect.CornerRadiusProperty, 10);


            var iconLabelButton = new IconLabelButton
            {
                Icon = Icons.Door.GetIcon(),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Scale = 2,
            };

            // The item's own binding context is the event, so the command is found on the nearest
            // ancestor whose binding context is a DoorMonitoringPageViewModel. OneTime mode
            // resolves it once and ignores later property changes.
            iconLabelButton.SetBinding(IconLabelButton.CommandProperty, 
                new Binding
                {
                    Source = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(DoorMonitoringPageViewModel)),
                    Path = "IconTappedCommand",
                    Mode = BindingMode.OneTime
                }
            );
            // Path "." passes the whole bound event to the command, so the handler knows which
            // tile was tapped.
            iconLabelButton.SetBinding(IconLabelButton.CommandParameterProperty, 
                new Binding
                {
                    Path = "."
                }   
            );

            // Spanning both columns centres the icon across the full tile width, beneath the read
            // marker in column 1.
            Grid.SetRow(iconLabelButton, 0);
            Grid.SetColumnSpan(iconLabelButton, 2);
            drawerGrid.Children.Add(iconLabelButton);

            var readImage = new Image
            {
                Source = new FontImageSource
                {
                    FontFamily = "GenFont",
                    Glyph = Icons.Success_R.GetIcon(),
                    Size = 11
                },
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(5, 5, 0, 0)
            };

            readImage.Source.SetDynamicResource(FontImageSource.ColorProperty, "Accent");
            // Visibility follows IsRead through the NotConverter resource; the indexer lookup
            // throws if that key is missing from the application resources.
            readImage.SetBinding(IsVisibleProperty,
                new Binding
                {
                    Path = nameof(DoorMonitoringAccessEvent.IsRead),
                    Converter = (IValueConverter)Application.Current.Resources["NotConverter"],
                }
            );

            Grid.SetRow(readImage, 0);
            Grid.SetColumn(readImage, 1);
            drawerGrid.Children.Add(readImage);

            // This colour is copied from the resources once, unlike the SetDynamicResource calls,
            // so a later change to AccessDeniedBannerColor does not update tiles already built.
            var accessDeniedBannerColor = new BoxView
            {
                Color = (Microsoft.Maui.Graphics.Color)Application.Current.Resources["AccessDeniedBannerColor"]
            };

            // The banner's visibility follows AccessGranted through the same NotConverter
            // resource.
            accessDeniedBannerColor.SetBinding(IsVisibleProperty,
                new Binding
                {
                    Path = nameof(DoorMonitoringAccessEvent.AccessGranted),
                    Converter = (IValueConverter)Application.Current.Resources["NotConverter"],
                }
            );

            Grid.SetRow(accessDeniedBannerColor, 1);
            Grid.SetColumnSpan(accessDeniedBannerColor, 2);

            drawerGrid.Children.Add(accessDeniedBannerColor);
            
            border.Content = drawerGrid;

            template.Children.Add(border);

            // The fixed 30 height keeps every tile the same total size whatever the time text
            // contains.
            var at = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(ExtendedLabel)),
                HeightRequest = 30
            };

            at.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");

            at.SetBinding(Label.TextProperty,
                new Binding(nameof(DoorMonitoringAccessEvent.AccessTime))
            );

            template.Children.Add(at);

            return template;
        }

        #endregion
    }
}
