/*
 * Code-behind for a settings page whose XAML markup is compiled at build time.
 */
namespace Lantedor.Mobile.Application.Pages.Settings.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class WhatsNewSettingsPage : ContentPage
{
    #region Constructors

    /// <inheritdoc />
    public WhatsNewSettingsPage()
    {
        // Builds the controls declared in the page's XAML, so it must run before any of them are
        // used.
        InitializeComponent();
    }

    #endregion
}
