/*
 * Resource dictionary whose templates come from its paired XAML markup.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.MissionControl.DataTemplates;

public partial class UnlinkedTemplate : ResourceDictionary
{
	public UnlinkedTemplate()
	{
		// Without this call the dictionary stays empty.
		InitializeComponent();
	}
}
