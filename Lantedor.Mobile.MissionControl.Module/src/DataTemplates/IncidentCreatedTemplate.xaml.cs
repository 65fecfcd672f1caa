/*
 * Code-behind for a XAML resource dictionary, whose constructor loads the entries declared in its
 * markup.
 */
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls.Converters;

namespace Lantedor.Mobile.MissionControl.DataTemplates;

public partial class IncidentCreatedTemplate : ResourceDictionary
{
	public IncidentCreatedTemplate()
	{
		InitializeComponent();
	}
}
