/*
 * Code-behind for a MAUI content page that only loads its XAML-defined layout.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Pages.Views;

public partial class ElementSelectionPage : ContentPage
{
    public ElementSelectionPage()
    {
        InitializeComponent();
    }
}
