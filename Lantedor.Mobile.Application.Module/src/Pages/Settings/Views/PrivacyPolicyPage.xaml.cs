namespace Lantedor.Mobile.Application.Pages.Settings.Views;
/// <summary>
/// Represents the page that displays the application's privacy policy.
/// </summary>
public partial class PrivacyPolicyPage : ContentPage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PrivacyPolicyPage"/> class.
    /// </summary>
    public PrivacyPolicyPage()
    {
        // Loads the XAML, which applies the background, title binding and view model auto-wiring.
        InitializeComponent();
    }
}
