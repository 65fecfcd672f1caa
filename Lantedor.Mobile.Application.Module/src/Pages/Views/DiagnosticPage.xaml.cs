/*
 * Code-behind for a MAUI content page whose only logic loads its XAML layout.
 */
namespace Lantedor.Mobile.Application.Pages.Views {
    
    
    /// <summary>
    /// DiagnosticPage
    /// </summary>
    public partial class DiagnosticPage : Microsoft.Maui.Controls.ContentPage {
        
        public DiagnosticPage() {
            // Builds the controls declared in XAML; without it the page shows nothing.
            this.InitializeComponent();
        }
    }
}
