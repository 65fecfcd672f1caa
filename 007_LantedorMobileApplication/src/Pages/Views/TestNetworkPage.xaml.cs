namespace Lantedor.Mobile.Application.Pages.Views;

[global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("Pages/Diagnostics/TestNetworkPage.xaml")]
public partial class TestNetworkPage : global::Microsoft.Maui.Controls.ContentPage {
    /// <summary>
    /// Set by the XAML-generated initialization code, so it is null until InitializeComponent has
    /// run.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    private global::Lantedor.Mobile.UI.Components.LineEntry _directoryEntry;
    public TestNetworkPage() {
        // Builds the controls from the XAML markup; the generated fields stay unset until this
        // call.
        this.InitializeComponent();
    }
}
