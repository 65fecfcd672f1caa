/*
 * Code-behind for a XAML widget tagged with MessageWidgetViewModel; construction only loads its
 * markup.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;

namespace Lantedor.Mobile.Windows.Controls.Widgets.Views;

[AttachedViewModel(typeof(MessageWidgetViewModel))]
public partial class MessageWidget
{
	public MessageWidget()
	{
		InitializeComponent();
	}
}
