using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.IntrusionDetection.Components.Widgets.ViewModel;
using Lantedor.Mobile.IntrusionDetection.Converters;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Lantedor.Resources;
using Lantedor.Workspace.RestWrappers.Enumerations;
using IconLabelButton = Lantedor.Mobile.Windows.Controls.IconLabelButton;
 
#if WINDOWS
using View=Microsoft.Maui.Controls.View;
#endif

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets;

[AttachedViewModel(typeof(OutputWidgetViewModel))]
public partial class OutputWidget : Widget
{
    public OutputWidget()
    {
        InitializeComponent();
    }
}
