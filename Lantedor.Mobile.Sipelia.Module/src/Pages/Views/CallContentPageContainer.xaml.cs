/*
 * A page whose constructor only loads its layout from the paired XAML.
 */
namespace Lantedor.Mobile.Sipelia.Pages.Views;
public partial class CallContentPageContainer : ContentPage
{
    public CallContentPageContainer()
    {
        InitializeComponent();
    }
}
