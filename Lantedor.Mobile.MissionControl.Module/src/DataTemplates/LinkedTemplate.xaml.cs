/*
 * MAUI resource dictionary whose entries come from its paired XAML.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.MissionControl.DataTemplates
{
	public partial class LinkedTemplate : ResourceDictionary
	{
		public LinkedTemplate()
		{
			// Without this call the dictionary stays empty.
			InitializeComponent();
		}
	}
}
