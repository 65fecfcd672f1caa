using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls.Converters;

namespace Lantedor.Mobile.Windows.Controls.Pages.Views;

public partial class FullscreenMediaPage : ContentPage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FullscreenMediaPage"/> class.
    /// </summary>
    public FullscreenMediaPage()
    {
        // Loads the XAML layout; the view model is attached by AutowireViewModel, not created
        // here.
        InitializeComponent();
    }
}
