/*
 * Code-behind for a vertical stack layout whose content comes from XAML.
 */
namespace Lantedor.Mobile.Windows.Controls.Controls.Views;
using Microsoft.Maui.Controls;

public partial class TimeFilterSelection : VerticalStackLayout
{
	public TimeFilterSelection()
	{
		// Builds the XAML-declared children; skipping it leaves the layout empty.
		InitializeComponent();
	}
}
