/*
 * Popup page in the login views whose constructor only runs InitializeComponent to build its
 * content.
 */
using Lantedor.Mobile.Application.Pages.Login.ViewModels;

namespace Lantedor.Mobile.Application.Pages.Login.Views;

#nullable enable
public partial class UnsupportedVersionPopupPage : global::Lantedor.Mobile.Core.PopupPage
{
	public UnsupportedVersionPopupPage()
	{
		InitializeComponent();
	}
}
