/*
 * Page code-behind that only builds its XAML-declared layout, adding no behaviour.
 */
namespace Lantedor.Mobile.AutoVu.Pages.Views;
#pragma warning disable CS0618 // Type or member is obsolete

public partial class NewWantedPage : ContentPage
{
	public NewWantedPage()
	{
		// Loads the XAML so named controls exist.
		InitializeComponent();
	}
}
#pragma warning restore CS0618 // Type or member is obsolete
