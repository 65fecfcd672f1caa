using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Video.Interfaces;
/// <summary>
/// Supplies the watermark image and the rules for when it shows: live, playback, snapshots and
/// zoom.
/// </summary>
public interface IVideoWatermarkService : IDisposable
{
    /// <summary>
    /// Gets a value indicating whether show watermark when video is played live.
    /// </summary>
    /// <value>
    ///   <c>true</c> if watermark should be shown otherwise, <c>false</c>.
    /// </value>
    bool ShowWhenVideoIsLive { get; }

    /// <summary>
    /// Gets a value indicating whether show watermark when video is played in playback.
    /// </summary>
    /// <value>
    ///   <c>true</c> if watermark should be shown otherwise, <c>false</c>.
    /// </value>
    bool ShowWhenVideoIsInPlayback { get; }

    /// <summary>
    /// Occurs when show conditions changes. 
    /// </summary>
    event EventHandler? ShowConditionsChanged;

    /// <summary>
    /// When true, snapshots are expected to pass through ApplyWatermark before being saved.
    /// </summary>
    bool ShowInSnapshot { get; }

    /// <summary>
    /// When true, the watermark is repeated three times while the video is zoomed.
    /// </summary>
    bool ShowTripleWatermarkOnZoom { get; }

    /// <summary>
    /// Creates the watermark. This method is usefull to cache the watermark service internal image
    /// size.
    /// </summary>
    /// <param name="size">Size of watermark that should be created.</param>
    ImageSource CreateWatermark(Size size);

    /// <summary>
    /// Applies the watermark service to the image from the snapshot
    /// </summary>
    /// <param name="image">The image on which the watermark should be placed</param>
    byte[] ApplyWatermark(byte[] image);
}
