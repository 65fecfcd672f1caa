namespace Lantedor.Mobile.Video.Pages.Views;

/// <summary>
/// Plays several cameras at once; its view model is
/// <see cref="ViewModels.MultiVideoPlayerPageViewModel"/>.
/// </summary>
public partial class MultiVideoPlayerPage : ContentPage
{
    public MultiVideoPlayerPage()
    {
        InitializeComponent();
    }
}
