using System.ComponentModel;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Video;
using Lantedor.Mobile.Windows.Controls.Interfaces;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Video.Interfaces.Models;

/// <summary>
/// Model of the video surface. Each Set method attaches one data source from the feed.
/// </summary>
public interface IVideoPlayerModel : IModel, INotifyPropertyChanged, IDisposable
{
    /// <summary>
    /// Gets a value indicating whether the video player is currently loading
    /// </summary>
    bool IsLoading { get; }

    /// <summary>
    /// Gets a value indicating whether to show watermark.
    /// </summary>
    /// <value>
    ///   <c>true</c> to show the watermark otherwise, <c>false</c>.
    /// </value>
    bool ShowWatermark { get; }

    /// <summary>
    /// Gets a value indicating whether [show triple watermark on zoom].
    /// </summary>
    /// <value>
    /// <c>true</c> if [show triple watermark on zoom] otherwise, <c>false</c>.
    /// </value>
    bool ShowTripleWatermarkOnZoom { get; }

    /// <summary>
    /// Gets or sets the thumbnail identifier.
    /// </summary>
    Guid? ThumbnailId { get; set; }

    /// <summary>
    /// Gets or sets the thumbnail source identifier.
    /// </summary>
    Guid? ThumbnailSourceId { get; set; }

    /// <summary>
    /// Gets video data to be displayed.
    /// </summary>
    IVideoData VideoData { get; }

    /// <summary>
    /// Items built from the stream info source, shown when stream details are enabled.
    /// </summary>
    IList<IInformationItem> StreamInformations { get; }

    /// <summary>
    /// Gets the watermark image.
    /// </summary>
    ImageSource WatermarkImage { get; }

    /// <summary>
    /// Takes raw snapshot bytes, to which the watermark applies when ShowInSnapshot is set.
    /// </summary>
    Task ProcessSnapshot(byte[] snapshot);
    /// <summary>
    /// The rendered size feeds the stream info and sets the watermark size.
    /// </summary>
    void SetRenderedSize(Size size);
    void SetStreamSource(IVideoStream videoStream);

    void SetStreamInfoSource(IVideoStreamInfo videoStreamInfo);

    void SetVideoTimeSource(IVideoTimeControl videoTime);

    void SetStreamSelector(IVideoStreamSelector videoStreamSelector);
}
