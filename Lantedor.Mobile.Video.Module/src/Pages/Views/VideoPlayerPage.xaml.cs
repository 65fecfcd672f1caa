namespace Lantedor.Mobile.Video.Pages.Views;

/// <summary>
/// Plays one camera; its view model is <see cref="ViewModels.VideoPlayerPageViewModel"/>.
/// </summary>
public partial class VideoPlayerPage : ContentPage
{
    public VideoPlayerPage()
    {
        InitializeComponent();
    }
}
