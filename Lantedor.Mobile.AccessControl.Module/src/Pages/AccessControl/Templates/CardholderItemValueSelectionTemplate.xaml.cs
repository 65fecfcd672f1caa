/*
 * A MAUI data template whose constructor loads its layout from the paired XAML markup.
 */
namespace Lantedor.Mobile.AccessControl.Pages.AccessControl.Templates;

public sealed partial class CardholderItemValueSelectionTemplate : Microsoft.Maui.Controls.DataTemplate
{
	public CardholderItemValueSelectionTemplate()
	{
		InitializeComponent();
	}
}
