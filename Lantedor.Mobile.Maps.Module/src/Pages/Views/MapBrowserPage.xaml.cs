/*
 * Code-behind for a XAML content page showing maps.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Maps.Pages.ViewModels;

namespace Lantedor.Mobile.Maps.Pages.Views;

public partial class MapBrowserPage : ContentPage
{
    public MapBrowserPage()
    {
        // Builds the page's controls from its XAML markup.
        InitializeComponent();
    }
}
