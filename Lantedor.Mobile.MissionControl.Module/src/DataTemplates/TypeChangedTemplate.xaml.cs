/*
 * Code-behind for a resource dictionary whose entries are declared in its paired XAML and loaded
 * on construction.
 */
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls.Converters;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.MissionControl.DataTemplates;

public partial class TypeChangedTemplate : ResourceDictionary
{
	public TypeChangedTemplate()
	{
		// Fills the dictionary from the XAML; without this call it stays empty.
		InitializeComponent();
	}
}
