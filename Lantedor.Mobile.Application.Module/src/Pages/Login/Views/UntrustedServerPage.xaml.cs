/*
 * Popup page with no logic of its own; its content comes from XAML markup.
 */
using Lantedor.Mobile.Core;
using Microsoft.Maui.Controls;
namespace Lantedor.Mobile.Application.Pages.Login.Views;
public partial class UntrustedServerPage : PopupPage
{
    public UntrustedServerPage() {
        // Builds the controls declared in the XAML.
        this.InitializeComponent();
    }
}
