/*
 * A MAUI page whose constructor only loads its XAML layout.
 */
using Microsoft.Maui.Controls.Xaml;
using System.CodeDom.Compiler;

namespace Lantedor.Mobile.Application.Pages.Settings.Views;

public partial class NotificationsSettingsPage : ContentPage
{
    public NotificationsSettingsPage()
    {
        // Without this call, none of the XAML-declared controls exist.
        InitializeComponent();
    }
}
