using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace Lantedor.Mobile.Windows.Controls.Services;

/// <summary>
/// Fetches camera thumbnails singly or in batches.
/// </summary>
public interface IThumbnailManager
{
    /// <summary>
    /// Event raised when thumbnails have been processed and are ready.
    /// </summary>
    event EventHandler<List<ThumbnailResponse>> ThumbnailsReceived;

    /// <summary>
    /// Results are both returned and raised through ThumbnailsReceived.
    /// </summary>
    Task<List<ThumbnailResponse>> FetchThumbnailsAsync(
        List<ThumbnailRequest> requests,
        CancellationToken token
    );

    /// <summary>
    /// Returns the raw image bytes of a single thumbnail.
    /// </summary>
    Task<byte[]> FetchThumbnailAsync(
        ThumbnailRequest request,
        CancellationToken  token);
}
