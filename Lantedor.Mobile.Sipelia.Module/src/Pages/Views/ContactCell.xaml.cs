/*
 * Code-behind for a ContentView whose constructor builds the layout declared in its XAML markup
 * through InitializeComponent.
 */
using Lantedor.Mobile.Sipelia.Converters;

namespace Lantedor.Mobile.Sipelia.Pages.Views;

public partial class ContactCell : ContentView
{
    public ContactCell()
    {
        InitializeComponent();
    }
}
