/*
 * Code-behind for a XAML resource dictionary whose entries load on construction.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.MissionControl.DataTemplates;

public partial class LocationClearedTemplate : ResourceDictionary
{
	/// <summary>
	/// InitializeComponent, generated from the paired XAML, fills this dictionary.
	/// </summary>
	public LocationClearedTemplate() => InitializeComponent();
}
