using System.Reactive;
using System.Windows.Input;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Controls.ViewModels;

namespace Lantedor.Mobile.Video.Controls.Views;

[AttachedViewModel(typeof(VideoPlayerViewModel))]
public partial class VideoPlayer : Grid
{
    /// <summary>
    /// Bound from XAML to the renderer's single-tap effect; a null command makes taps do nothing.
    /// </summary>
    public static readonly BindableProperty OnVideoTappedCommandProperty = BindableProperty.Create(nameof(OnVideoTappedCommand),
        typeof(ICommand), typeof(VideoPlayer));
    /// <summary>
    /// Bound to the renderer's swipe-updated effect, so it runs on swipe updates.
    /// </summary>
    public static readonly BindableProperty OnVideoSwipedCommandProperty = BindableProperty.Create(nameof(OnVideoSwipedCommand),
        typeof(ICommand), typeof(VideoPlayer));

    /// <summary>
    /// Gets or sets the command executed when the video is tapped.
    /// </summary>
    public ICommand OnVideoTappedCommand
    {
        get => (ICommand)GetValue(OnVideoTappedCommandProperty);
        set => SetValue(OnVideoTappedCommandProperty, value);
    }

    /// <summary>
    /// Gets or sets the command executed when the video is swiped.
    /// </summary>
    public ICommand OnVideoSwipedCommand
    {
        get => (ICommand)GetValue(OnVideoSwipedCommandProperty);
        set => SetValue(OnVideoSwipedCommandProperty, value);
    }

    public VideoPlayer()
    {
        InitializeComponent();

        // BindingContext comes from the view-model autowiring in XAML, so it may be unset here;
        // when it is not a VideoPlayerViewModel, the renderer is never handed over.
        var viewModel = BindingContext as VideoPlayerViewModel;
        if (viewModel != null)
        {
            viewModel.VideoRenderer = VideoRenderer;
        }
    }
}
