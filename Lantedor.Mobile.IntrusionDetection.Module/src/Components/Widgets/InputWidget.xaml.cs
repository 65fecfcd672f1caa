using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Lantedor.Mobile.IntrusionDetection.Components.Widgets.ViewModel;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets;

/// <summary>
/// A widget that displays an input and provides commands to interact with it.
/// </summary>
[AttachedViewModel(typeof(InputWidgetViewModel))]
public partial class InputWidget : Widget
{
    /// <summary>
    /// Initializes a new instance of the <see cref="InputWidget"/> class.
    /// </summary>
    public InputWidget()
    {
        // Loads the XAML tree, including the converters that the HeaderIcon binding and header
        // spans resolve as static resources.
        InitializeComponent();
    }
}
