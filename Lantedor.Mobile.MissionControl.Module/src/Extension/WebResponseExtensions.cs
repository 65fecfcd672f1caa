using System.IO;
using System.Net;

namespace Lantedor.Mobile.MissionControl.Extension;

/// <summary>
/// Reading Mission Control answers received through HttpWebRequest.
/// </summary>
public static class WebResponseExtensions
{
    /// <summary>
    /// True for a 2xx status code.
    /// </summary>
    public static bool IsSuccess(this HttpWebResponse response)
        => (int)response.StatusCode is >= 200 and < 300;

    /// <summary>
    /// Reads the rest of <paramref name="stream"/> and returns its bytes.
    /// </summary>
    public static byte[] GetBuffer(this Stream stream)
    {
        using var memory = new MemoryStream();
        stream.CopyTo(memory);
        return memory.ToArray();
    }

    /// <summary>
    /// Reads the rest of the reader's stream and returns its bytes.
    /// </summary>
    public static async Task<byte[]> ReadAllBytesAsync(this BinaryReader reader, CancellationToken cancellationToken)
    {
        using var memory = new MemoryStream();
        await reader.BaseStream.CopyToAsync(memory, cancellationToken).ConfigureAwait(false);
        return memory.ToArray();
    }
}
