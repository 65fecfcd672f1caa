/*
 * Resource dictionary whose entries are loaded from its XAML markup when constructed.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.DataTemplates;

public partial class DefaultTileTemplate : ResourceDictionary
{
	public DefaultTileTemplate()
	{
		InitializeComponent();
	}
}
