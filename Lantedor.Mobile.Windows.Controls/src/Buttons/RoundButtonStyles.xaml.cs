/*
 * Defines a MAUI resource dictionary whose constructor loads the resources declared in its paired
 * XAML.
 */
namespace Lantedor.Mobile.Windows.Controls.Buttons;
using Microsoft.Maui.Controls;

public partial class RoundButtonStyles : global::Microsoft.Maui.Controls.ResourceDictionary
{
	public RoundButtonStyles()
	{
		this.InitializeComponent();
	}
}
