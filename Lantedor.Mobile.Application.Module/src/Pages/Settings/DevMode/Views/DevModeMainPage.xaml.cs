/*
 * Tabbed page with nullable analysis off, whose construction only loads its XAML-defined content.
 */
#nullable disable
namespace Lantedor.Mobile.Application.Pages.Settings.DevMode.Views;

/// <summary>
/// Ui
/// </summary>
public partial class DevModeMainPage : TabbedPage
{
    public DevModeMainPage() => InitializeComponent();
}
