using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Video;

/// <summary>
/// This interface serves as a wrapper for the actual view responsible for rendering video data, which is going to be provided by the
/// platform-specific concrete renderers.
/// </summary>
internal interface INativeVideoRenderer : IDisposable
{
    /// <summary>
    /// Returns the current frame as a byte array, which snapshot requests use.
    /// </summary>
    byte[] GetImageByteArray();
}
