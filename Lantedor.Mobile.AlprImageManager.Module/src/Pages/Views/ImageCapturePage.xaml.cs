namespace Lantedor.Mobile.AlprImageManager.Pages.Views;

public sealed partial class ImageCapturePage : ContentPage
{
    /// <summary>
    /// The view model is attached by the XAML AutowireViewModel setting.
    /// </summary>
    public ImageCapturePage()
    {
        InitializeComponent();
    }
}
