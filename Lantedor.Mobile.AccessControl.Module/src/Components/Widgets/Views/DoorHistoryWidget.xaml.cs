/*
 * Code-behind for a widget view whose constructor only loads its XAML-declared layout.
 */
using Lantedor.Mobile.Windows.Controls.Widgets.Views;

namespace Lantedor.Mobile.AccessControl.Components.Widgets.Views;

public partial class DoorHistoryWidget : Widget
{
	public DoorHistoryWidget()
	{
		this.InitializeComponent();
	}
}
