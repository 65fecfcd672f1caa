/*
 * Code-behind for a MAUI content page whose controls come from its XAML markup, loaded when
 * constructed.
 */
namespace Lantedor.Mobile.Application.Pages.Settings.Views;

using Microsoft.Maui.Controls;

public partial class SupportPage :
	global::Microsoft.Maui.Controls.ContentPage
{
	public SupportPage()
	{
		this.InitializeComponent();
	}
}
