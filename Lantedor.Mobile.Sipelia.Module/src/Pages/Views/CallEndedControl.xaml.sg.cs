/*
 * A MAUI content view whose layout is defined in its XAML markup.
 */
namespace Lantedor.Mobile.Sipelia.Pages.Views;

public partial class CallEndedControl : global::Microsoft.Maui.Controls.ContentView
{

    /// <summary>
    /// Builds the XAML-declared content; without this call the view stays empty.
    /// </summary>
    public CallEndedControl() => InitializeComponent();
}
