namespace Lantedor.Mobile.Video.Controls.Views;

public partial class VideoPlayerControls
{
    /// <summary>
    /// Whether the loading indicator shows; false by default.
    /// </summary>
    public static readonly BindableProperty ShowLoaderProperty =
        BindableProperty.Create(nameof(ShowLoader), typeof(bool), typeof(VideoPlayerControls), false);
}
