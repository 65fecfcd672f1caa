namespace Lantedor.Mobile.Video.Interfaces.Services;

/// <summary>
/// Saves or exports a snapshot. The result is false when processing failed.
/// </summary>
public interface IVideoSnapshotService
{
    /// <summary>
    /// Process the a saved snapshot.
    /// </summary>
    /// <returns>If the process was successful</returns>
    /// <param name="snapshot"></param>
    Task<bool> ProcessSnapshot(byte[] snapshot);
}
