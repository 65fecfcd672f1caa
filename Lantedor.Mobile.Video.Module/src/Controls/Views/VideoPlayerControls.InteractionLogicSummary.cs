namespace Lantedor.Mobile.Video.Controls.Views;

using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Microsoft.Maui.Controls;

/// <summary>
/// The interaction logic for VideoPlayerControls.xaml.
/// </summary>
public partial class VideoPlayerControls : Grid
{
}
