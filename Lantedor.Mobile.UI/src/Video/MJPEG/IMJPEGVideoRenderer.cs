using FFImageLoading.Work;

namespace Lantedor.Mobile.UI.Video.MJPEG;

/// <summary>
/// Represents a native view specialized for rendering raw MJPEG video data.
/// </summary>
internal interface IMJPEGVideoRenderer : INativeVideoRenderer
{
    /// <summary>
    /// Draws one MJPEG frame through an image loading task.
    /// </summary>
    void LoadImage(TaskParameter imageLoadingTask);
}
