namespace Lantedor.Mobile.General.Pages.Views;

/// <summary>
/// Shows a web page; the view model gives its address and title.
/// </summary>
public partial class WebPage : ContentPage
{
    public WebPage()
    {
        InitializeComponent();
    }
}
