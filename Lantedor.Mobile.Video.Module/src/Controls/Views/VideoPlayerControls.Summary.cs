using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Microsoft.Maui.Controls;
using System.Collections.Concurrent;
using System.Numerics;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace Lantedor.Mobile.Video.Controls.Views;

/// <summary>
/// Controls for the video player.
/// </summary>
public partial class VideoPlayerControls : Grid
{
}
