using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Lantedor.Mobile.Video.Controls.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace Lantedor.Mobile.Video.Controls.Views;

/// <summary>
/// Renders the Video Player Controls.
/// </summary>
public partial class VideoPlayerControls : Grid
{
    
}
