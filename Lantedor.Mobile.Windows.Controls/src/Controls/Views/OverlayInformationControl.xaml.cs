/*
 * Code-behind for a vertical stack layout whose content is declared in XAML.
 */
namespace Lantedor.Mobile.Windows.Controls.Controls.Views;

public partial class OverlayInformationControl : VerticalStackLayout
{
    public OverlayInformationControl()
    {
        // Builds the child views declared in the paired XAML file.
        InitializeComponent();
    }
}
