/*
 * Code-behind for a tabbed page whose content comes from its XAML markup.
 */
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Application.Pages.Views;

public partial class MainDiagnosticsPage : TabbedPage
{
    public MainDiagnosticsPage()
    {
        // Builds the XAML-declared content; without it the page shows nothing.
        InitializeComponent();
    }
}
