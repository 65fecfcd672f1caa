/*
 * Defines a MAUI page whose constructor loads its XAML layout, keeps a LineEntry field, and nests
 * a builder that turns each log string into a disabled cell showing it in micro-sized yellow text.
 */
namespace Lantedor.Mobile.Application.Pages.Views;

[global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("Pages/Diagnostics/TestNetworkPage.xaml")]
public partial class TestNetworkPage : global::Microsoft.Maui.Controls.ContentPage {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    private global::Lantedor.Mobile.UI.Components.LineEntry _directoryEntry;
    public TestNetworkPage() {
        // Builds the XAML-declared content, so the page's declared elements are only ready after
        // this call.
        this.InitializeComponent();
    }

    /// <summary>
    /// Builds one row of the test log: a read-only cell with the log line in small yellow text on
    /// the list's black background.
    /// </summary>
    private sealed class LogItemTemplate
    {
        internal TestNetworkPage root;
        internal object[] parentValues;

        internal object LoadDataTemplate()
        {
            var label = new global::Microsoft.Maui.Controls.Label
            {
                FontSize = global::Microsoft.Maui.Controls.Device.GetNamedSize(global::Microsoft.Maui.Controls.NamedSize.Micro, typeof(global::Microsoft.Maui.Controls.Label)),
                TextColor = global::Microsoft.Maui.Graphics.Colors.Yellow,
            };
            // The path "." binds Text to the whole item, so each item is expected to be the log
            // line itself.
            label.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, new global::Microsoft.Maui.Controls.Binding("."));
            // With IsEnabled set to false, the row does not respond to taps.
            return new global::Lantedor.Mobile.UI.Components.ExtendedViewCell { IsEnabled = false, View = label };
        }
    }
}
