using CommunityToolkit.Maui.Extensions;
using Lantedor.Mobile.Core.ManagementService.LongRequests;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Configuration;
using Lantedor.Mobile.UI.Helpers;
using Lantedor.Mobile.UI.Theming.Extensions;
using Lantedor.Mobile.Video.Controls.Behaviors;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Lantedor.Mobile.Video.Controls.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace Lantedor.Mobile.Video.Controls.Views;

/// <summary>
/// Renders the Video Player Controls.
/// </summary>
[AttachedViewModel(typeof(VideoPlayerControlsViewModel))]
public partial class VideoPlayerControls : Grid
{
    
}
