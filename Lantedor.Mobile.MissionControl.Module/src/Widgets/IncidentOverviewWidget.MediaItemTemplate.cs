/*
 * Builds in code the view for one media item of the incident overview widget. It is a square tile
 * with rounded corners that stacks the item's image, a video marker and a loading spinner, all
 * bound to the item's binding context. Tapping the tile sends the item to SelectMediaCommand on
 * the nearest ancestor IncidentOverviewWidgetViewModel. Resources are read through
 * GetStaticResource, which looks in the widget's own dictionary first and then in the
 * application's.
 */
using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.MissionControl.Widgets.ViewModels;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Lantedor.Resources;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.MissionControl.Widgets
{
    public partial class IncidentOverviewWidget : Widget
    {
        /// <summary>
        /// Returns the widget-level value when the key exists there. Otherwise it indexes the
        /// application's resources, and yields null if there is no current application.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current?.Resources[key];
        }

        private Grid LoadMediaItemTemplate()
        {
            var root = new Grid();

            // The (double) unboxing casts need MediaRowHeight to hold a double, so a null or
            // differently typed resource throws here.
            var border = new Border
            {
                Padding = new Thickness(0),
                Margin = new Thickness(8, 0),
                WidthRequest = (double)GetStaticResource("MediaRowHeight"),
                HeightRequest = (double)GetStaticResource("MediaRowHeight"),
                StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(8) },
            };
            // The binding searches ancestors for the widget view model, because the tile's own
            // binding context is the media item, not the view model that owns the command.
            border.SetBinding(TapGesture.CommandProperty, new Binding(
                "SelectMediaCommand",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(IncidentOverviewWidgetViewModel))));
            // The path "." passes the whole media item as the command parameter.
            border.SetBinding(TapGesture.CommandParameterProperty, new Binding("."));

            var content = new Grid();

            var image = new Image { Aspect = Aspect.AspectFill };
            // The image and the spinner share row 0, column 0, so they overlap inside the tile.
            Grid.SetRow(image, 0);
            Grid.SetColumn(image, 0);
            image.SetBinding(Image.SourceProperty, new Binding("ImageSource"));
            // The image drops to half opacity while IsUploading matches the trigger value.
            var uploadingTrigger = new DataTrigger(typeof(Image))
            {
                Binding = new Binding("IsUploading"),
                Value = "True",
            };
            uploadingTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
            image.Triggers.Add(uploadingTrigger);
            content.Children.Add(image);

            var noPlayImage = new ExtendedImage
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 30,
                WidthRequest = 30,
            };
            // Visibility comes from the converter applied to MediaType, with MediaType.Video as
            // the parameter.
            noPlayImage.SetBinding(VisualElement.IsVisibleProperty, new Binding(
                "MediaType",
                converter: (IValueConverter)GetStaticResource("EnumToBoolConverter"),
                converterParameter: MediaType.Video));
            var noPlaySource = new ResourceExtension { Source = "ic_no_play.png" };
            // ResourceExtension is used as a markup extension, and its binding is requested with a
            // null service provider.
            noPlayImage.SetBinding(Image.SourceProperty, ((IMarkupExtension<BindingBase>)noPlaySource).ProvideValue(null));
            noPlayImage.SetValue(ExtendedImage.TintColorProperty, Colors.Transparent);
            // A dynamic resource lets the background follow later changes to BackgroundColor900.
            noPlayImage.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundColor900");
            content.Children.Add(noPlayImage);

            var loadingIndicator = new ActivityIndicator { Margin = new Thickness(15) };
            Grid.SetRow(loadingIndicator, 0);
            Grid.SetColumn(loadingIndicator, 0);
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsLoading"));
            content.Children.Add(loadingIndicator);

            border.Content = content;
            root.Children.Add(border);
            return root;
        }
    }
}
