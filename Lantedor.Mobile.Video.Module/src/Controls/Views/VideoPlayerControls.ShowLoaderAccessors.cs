using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Lantedor.Mobile.Video.Interfaces.ViewModels;

namespace Lantedor.Mobile.Video.Controls.Views;

/// <summary>
/// A full Control for controlling a video player. Specially a Video player view.
/// </summary>
public partial class VideoPlayerControls : Grid
{
    /// <summary>
    /// Reads and writes through ShowLoaderProperty, so bindings and styles can set whether the
    /// loading indicator shows; the property itself is declared elsewhere.
    /// </summary>
    public bool ShowLoader
    {
        get => (bool)GetValue(ShowLoaderProperty);
        set => SetValue(ShowLoaderProperty, value);
    }
}
