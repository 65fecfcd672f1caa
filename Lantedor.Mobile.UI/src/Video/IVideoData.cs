namespace Lantedor.Mobile.UI.Video;

/// <summary>
/// Represents a video payload sent by the server to the client in response to a streaming request.
/// </summary>
public interface IVideoData
{
    /// <summary>
    /// Retrieves the raw video feed buffer sent by the server in response to a streaming request.
    /// </summary>
    byte[] RawData { get; }

    /// <summary>
    /// Retrieves the video feed encoder used for compressing the "raw video".
    /// </summary>
    VideoCompression Compression { get; }
}
