/*
 * Code-behind for a MAUI content page; the constructor loads the controls declared in its XAML
 * markup.
 */
namespace Lantedor.Mobile.Application.Pages.Settings.Views;

using Microsoft.Maui.Controls;

public partial class ThirdPartyPage :
	global::Microsoft.Maui.Controls.ContentPage
{
	public ThirdPartyPage()
	{
		this.InitializeComponent();
	}
}
