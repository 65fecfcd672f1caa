using Lantedor.Mobile.Core.Collections;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Lantedor.Mobile.Video.Controls.Views.Annotations;
using Microsoft.Maui.Controls;
using Application = Microsoft.Maui.Controls.Application;

namespace Lantedor.Mobile.Video.Controls.Views;

[AttachedViewModel(typeof(VideoPlayerControlsViewModel))]
public partial class VideoPlayerControls : Grid
{
}
