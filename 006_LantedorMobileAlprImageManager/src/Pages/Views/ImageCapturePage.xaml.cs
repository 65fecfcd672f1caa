namespace Lantedor.Mobile.AlprImageManager.Pages.Views;

public sealed partial class ImageCapturePage : ContentPage
{
}
