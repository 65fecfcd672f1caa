namespace Lantedor.Mobile.Application.Pages.Settings.Views;

/// <summary>
/// Represents the feature introduction page, which introduce in the application 
/// what are the new features we introducted to the users per version
/// </summary>
public partial class WhatsNewFeaturePage : ContentPage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="WhatsNewFeaturePage"/> class.
    /// </summary>
    public WhatsNewFeaturePage()
    {
        // Loads the XAML, which sets the title, labels and date converter; the view model is
        // attached by AutowireViewModel in markup.
        InitializeComponent();
    }
}
