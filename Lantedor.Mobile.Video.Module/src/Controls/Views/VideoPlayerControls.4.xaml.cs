using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Microsoft.Maui.Controls;
using Application = Microsoft.Maui.Controls.Application;

namespace Lantedor.Mobile.Video.Controls.Views;

public partial class VideoPlayerControls : Grid
{
}
