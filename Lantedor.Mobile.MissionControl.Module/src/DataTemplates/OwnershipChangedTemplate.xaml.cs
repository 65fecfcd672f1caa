/*
 * Provides a resource dictionary whose entries all come from its paired XAML markup; the code here
 * only starts that loading.
 */
using Lantedor.Mobile.MissionControl.Converters;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls.Converters;
using static Lantedor.Mobile.UI.Components.ExtendedLabel;

namespace Lantedor.Mobile.MissionControl.DataTemplates
{
	public partial class OwnershipChangedTemplate : ResourceDictionary
	{
		public OwnershipChangedTemplate()
		{
			// Fills the dictionary from the markup; without this call it stays empty.
			InitializeComponent();
		}
	}
}
