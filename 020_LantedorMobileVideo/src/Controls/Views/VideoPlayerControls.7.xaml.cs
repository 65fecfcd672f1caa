using Lantedor.Mobile.Core.Controls;
using Lantedor.Mobile.Core.Data.Messages;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Items;
using Lantedor.Mobile.Managers;
using Lantedor.Mobile.UI.Controls.Controllers;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Lantedor.Mobile.Video.Video;
using Lantedor.Sdk;
using Lantedor.Sdk.DigitalCrowd;
using Lantedor.Sdk.Entities;
using Microsoft.Maui.Controls;
using System.Collections.Concurrent;
using System.Numerics;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace Lantedor.Mobile.Video.Controls.Views;

/// <summary>
/// Controls for the video player.
/// </summary>
[AttachedViewModel( typeof( VideoPlayerControlsViewModel ) )]
public partial class VideoPlayerControls : Grid
{
}
