namespace Lantedor.Mobile.Video.Interfaces;
/// <summary>
/// Live diagnostics for a stream, keyed by StreamInfoKey.
/// </summary>
public interface IVideoStreamInfo
{
    /// <summary>
    /// Event raised when the information about the stream changes.
    /// </summary>
    event EventHandler<StreamInfoKey> InfoChanged;

    /// <summary>
    /// Get specific informations
    /// </summary>
    string GetInfo(StreamInfoKey streamInfoKey);

    /// <summary>
    /// Get all informations from the feed.
    /// </summary>
    /// <returns>A map of <see cref="StreamInfoKey"/> and their associated values. Non-availables values are null.</returns>
    IDictionary<StreamInfoKey, string> GetAllInformations();
}

/// <summary>
/// Texts that can be displayed when you need information about a stream
/// </summary>
public enum StreamInfoKey
{
    /// <summary>
    /// Every key may be absent, so GetAllInformations maps an unavailable key to null rather than
    /// leaving it out.
    /// </summary>
    BitRate,
    FrameRate,
    RenderedSize,
    ReceptionDelay,
    Speed,
    State,
    StreamingStatus,
    StreamUsage,
    VideoFormat,
}
