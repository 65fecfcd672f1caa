namespace Lantedor.Mobile.Windows.Controls.Pages;

using Microsoft.Maui.Controls;

/// <summary>
///   Page that displays a list. Has a built-in toolbar.
///   The <see cref="ItemsView.ItemTemplate" /> is bound to the item template of the view model.
/// </summary>
public partial class ListContentPage
{
	/// <summary>
	///   Initializes a new instance of the <see cref="ListContentPage" /> class.
	/// </summary>
	public ListContentPage()
	{
		// Loads the XAML, which wires the view model and its Items, ItemTemplate and ToolbarItems
		// bindings; without it the page stays blank.
		this.InitializeComponent();
	}
}
