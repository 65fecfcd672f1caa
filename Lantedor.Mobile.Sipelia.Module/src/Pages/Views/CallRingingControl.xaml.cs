using Lantedor.Mobile.Windows.Controls.Buttons;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.Sipelia.Converters;
using Lantedor.Resources;
using Lantedor.Mobile.Sipelia.Pages.ViewModels;
using Lantedor.Mobile.Windows.Controls;
using View = Microsoft.Maui.Controls.View;
using Image = Microsoft.Maui.Controls.Image;

namespace Lantedor.Mobile.Sipelia.Pages.Views;

/// <summary>
/// Represents the control displaying the other party's information while a call is ringing
/// </summary>
public partial class CallRingingControl : ContentView
{
    public CallRingingControl()
    {
        // Builds the layout, resources and bindings declared in the XAML; without this call the
        // control stays empty.
        InitializeComponent();
    }
}
