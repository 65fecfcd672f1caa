/*
 * Popup page whose controls are built from its XAML markup at construction.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Windows.Controls.Pages.Popups
{
    public partial class InputTextPopupPage : PopupPage
	{
		public InputTextPopupPage()
		{
			InitializeComponent();
		}
	}
}
