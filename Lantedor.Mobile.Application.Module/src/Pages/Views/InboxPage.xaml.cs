/*
 * Defines a MAUI content page whose constructor only loads its XAML-declared layout.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Application.Pages.Views;

public partial class InboxPage : ContentPage
{
    public InboxPage()
    {
        // Builds the page's controls from its generated markup.
        InitializeComponent();
    }
}
