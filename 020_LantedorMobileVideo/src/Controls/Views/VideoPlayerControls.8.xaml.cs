using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Components.Buttons;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Lantedor.Mobile.Video.Converters;
using Lantedor.Mobile.Video.Enums;
using Lantedor.Mobile.Video.Interfaces.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.Video.Controls.Views;

[AttachedViewModel(typeof(VideoPlayerControlsViewModel))]
public partial class VideoPlayerControls : Grid
{
    private const string ControlStyleKey = "ControlStyle";

    private DataTemplate CreateExtraOptionTemplate()
    {
        return new DataTemplate(() =>
        {
            var button = new Button();
            // OneTime binding reads the option's command only once. A Command replaced later on
            // the same option is not picked up by the button.
            button.SetBinding(Button.CommandProperty, new Binding(nameof(IVideoPlayerExtraOptions.Command), BindingMode.OneTime));
            button.SetBinding(VisualElement.IsEnabledProperty, new Binding(nameof(IVideoPlayerExtraOptions.CanUse)));
            button.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(IVideoPlayerExtraOptions.ShowAsControl)));
            // The style lookup runs once for each button the template creates. A style found in
            // this control's own resources takes precedence over the application's. If neither has
            // the key, the result is null and the button keeps its default look.
            button.Style = FindControlStyle();
            button.SetBinding(Button.TextProperty, new Binding(nameof(IVideoPlayerExtraOptions.Icon)));
            return button;
        });
    }

    private Style FindControlStyle()
    {
        // A value stored under the key that is not a Style yields null here. The application
        // resources are not searched in that case.
        if (Resources != null && Resources.TryGetValue(ControlStyleKey, out var localStyle))
        {
            return localStyle as Style;
        }

        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(ControlStyleKey, out var appStyle))
        {
            return appStyle as Style;
        }

        return null;
    }
}
