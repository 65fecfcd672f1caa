/*
 * Code-behind for a MAUI page whose content is declared in XAML.
 */
#nullable disable
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Application.Pages.Settings.Views;

	public partial class AboutPage : ContentPage
	{
		public AboutPage()
		{
			// Builds the XAML-declared controls, so named elements exist after this call.
			InitializeComponent();
		}
	}
