/*
 * Code-behind that loads this XAML resource dictionary when it is constructed.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.MissionControl.DataTemplates
{
	public partial class PriorityChangedTemplate : ResourceDictionary
	{
		public PriorityChangedTemplate()
		{
			InitializeComponent();
		}
	}
}
