using Lantedor.Mobile.Maps.Pages.ViewModels;

namespace Lantedor.Mobile.Maps.Pages.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MapFilterPage : ContentPage
{
    /// <summary>
    /// BindingContext is not set here; the XAML sets AutowireViewModel instead.
    /// </summary>
    public MapFilterPage()
    {
        InitializeComponent();
    }


}
