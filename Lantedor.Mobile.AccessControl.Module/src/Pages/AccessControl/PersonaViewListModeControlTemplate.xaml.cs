/*
 * MAUI control template whose layout comes from its paired XAML markup.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

public partial class PersonaViewListModeControlTemplate : ControlTemplate
{
	public PersonaViewListModeControlTemplate()
	{
		// Loads that XAML content so the template has its layout before use.
		InitializeComponent();
	}
}
