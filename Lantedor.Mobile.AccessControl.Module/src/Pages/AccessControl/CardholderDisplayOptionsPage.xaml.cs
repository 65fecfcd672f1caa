/*
 * A vertical stack layout, not a page, whose child elements come from its paired XAML file.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

[XamlFilePath("Pages/AccessControl/CardholderDisplayOptionsPage.xaml")]
public sealed partial class CardholderDisplayOptionsPage : VerticalStackLayout
{
    public CardholderDisplayOptionsPage()
    {
        // Builds the children declared in the XAML; without this call the layout stays empty.
        this.InitializeComponent();
    }
}
