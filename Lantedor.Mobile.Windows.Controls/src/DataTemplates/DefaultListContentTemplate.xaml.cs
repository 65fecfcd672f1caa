/*
 * Data template that passes typeof(string) to its base constructor, then loads its XAML-defined
 * content.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.DataTemplates;

public sealed partial class DefaultListContentTemplate : DataTemplate
{
	public DefaultListContentTemplate() : base(typeof(string))
	{
		InitializeComponent();
	}
}
