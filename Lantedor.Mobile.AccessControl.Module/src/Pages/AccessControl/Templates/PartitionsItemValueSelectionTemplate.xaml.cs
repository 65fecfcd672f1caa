/*
 * A MAUI data template that builds its content from its XAML markup when constructed.
 */
namespace Lantedor.Mobile.AccessControl.Pages.AccessControl.Templates;

public sealed partial class PartitionsItemValueSelectionTemplate : Microsoft.Maui.Controls.DataTemplate
{
	public PartitionsItemValueSelectionTemplate()
	{
		InitializeComponent();
	}
}
