/*
 * Creating this page only runs InitializeComponent, with no other setup.
 */
namespace Lantedor.Mobile.Windows.Controls.Pages.Views;

public partial class FullscreenImagePage
{
    public FullscreenImagePage()
    {
        InitializeComponent();
    }
}
