/*
 * MAUI content view whose contents are built from its paired XAML markup.
 */
using Microsoft.Maui.Controls;
namespace Lantedor.Mobile.Sipelia.Pages.Views;

public partial class IncallKeypadControl : ContentView
{
		public IncallKeypadControl()
		{
			// Creates the controls declared in the XAML; call it before touching them.
			InitializeComponent();
		}
	}
