/*
 * Code-behind for a XAML page whose constructor only loads its compiled markup.
 */
namespace Lantedor.Mobile.Application.Pages.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DiagnosticExportPage : ContentPage
{
    public DiagnosticExportPage()
    {
        InitializeComponent();
    }
}
