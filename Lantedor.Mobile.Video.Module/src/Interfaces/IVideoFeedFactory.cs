namespace Lantedor.Mobile.Video.Interfaces;
/// <summary>
/// Creates a separate feed for each consumer. The monitoring context tells where the feed will be
/// shown.
/// </summary>
public interface IVideoFeedFactory
{
    /// <summary>
    /// Creates a new video feed instance
    /// </summary>
    /// <param name="sourceId">The entity Id</param>
    /// <param name="monitoringContext">The context that will be using the video feed</param>
    /// <returns></returns>
    IVideoFeed Create(Guid sourceId, VideoMonitoringContext monitoringContext);
}

/// <summary>
/// The screen or container in which a feed is displayed.
/// </summary>
public enum VideoMonitoringContext
{
    Drawer,
    Tile,
    MultiVideo,
    Single,
    SingleInCarousel,
}
