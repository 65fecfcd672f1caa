/*
 * A Grid view, linked to VideoPlayerControlsViewModel by the AttachedViewModel attribute, that
 * loads its XAML layout and then builds its control bindings.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;

using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Lantedor.Mobile.Video.Controls.Views;

namespace Lantedor.Mobile.Video.Controls.Views;

[AttachedViewModel(typeof(VideoPlayerControlsViewModel))]
public partial class VideoPlayerControls : Grid
{
    public VideoPlayerControls()
    {
        // Creates the XAML-declared child elements, so they already exist when
        // BuildControlBindings runs next.
        InitializeComponent();
        BuildControlBindings();
    }
}
