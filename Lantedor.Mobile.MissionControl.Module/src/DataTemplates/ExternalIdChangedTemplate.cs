/*
 * Resource dictionary whose constructor loads its declared resources through InitializeComponent.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.MissionControl.DataTemplates;

public partial class ExternalIdChangedTemplate : ResourceDictionary
{
	public ExternalIdChangedTemplate()
	{
		InitializeComponent();
	}
}
