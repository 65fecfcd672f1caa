/*
 * Code-behind for a XAML-defined widget view, tagged with an attribute naming
 * VideoWidgetViewModel; its only logic builds the markup content.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Video.Components.Widgets.ViewModels;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;

namespace Lantedor.Mobile.Video.Components.Widgets.Views;

[AttachedViewModel(typeof(VideoWidgetViewModel))]
public partial class VideoWidget : Widget
{
    public VideoWidget()
    {
        // Loads the paired XAML markup; without this call the view's declared elements would not
        // exist.
        InitializeComponent();
    }
}
