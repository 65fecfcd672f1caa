/*
 * Caches thumbnail images as PNG files in the system temp folder and keeps an in-memory index of
 * them for lookups. Init sets the folder and starts a background scan that deletes files not
 * accessed for seven days and indexes the rest from their names, which encode an id and a UTC tick
 * count. InsertAsync writes a file and adds it to the index. RetrieveAsync searches only the index
 * and then reads the matched file. Init must be called first, because every path is built from the
 * folder it sets.
 */
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Maui.Controls;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Core;

namespace Lantedor.Mobile.Video.Services;

public sealed class ThumbnailService : IThumbnailService
{
    public const int ThumbnailWidth = 320;
    /// <summary>
    /// Used twice: as the last-access age at which Cleanup deletes a file, and as the interval
    /// passed to IsInInterval when no timestamp is requested.
    /// </summary>
    private readonly TimeSpan CleanupTimeout = TimeSpan.FromDays(7);
    /// <summary>
    /// Guards _allCacheFiles against the background Cleanup scan running alongside saves and
    /// lookups. Cleanup holds it for its whole loop, so both wait until the scan ends.
    /// </summary>
    private readonly object SyncRoot = new();
    private string? _path;
    private readonly List<ThubmailCacheFile> _allCacheFiles = new();

    public Task InsertAsync(ThumbnailCacheEntry entry)
    {
        // A null thumbnailId makes EntityId the file key. A null Timestamp makes SaveOnDiskAsync
        // stamp the file with the current UTC time.
        return SaveOnDiskAsync(entry.EntityId, null, entry.Timestamp, entry.Thumbnail);
    }

    public async Task<byte[]?> RetrieveAsync(Guid entityId, Guid? thumbnailId, DateTime? timestamp = default)
    {
        var cacheId = entityId;
        // Uses the same key rule as SaveOnDiskAsync, so an entry is found only under the id it was
        // saved with.
        if (thumbnailId is { } thumbId && thumbId != Guid.Empty)
        {
            cacheId = thumbId;
        }
        return await TryLoadFromDiskAsync(cacheId, timestamp);
    }

    public void Init()
    {
        _path = Path.GetTempPath();
        // Runs without being awaited, so a lookup made before the scan finishes can miss files
        // already on disk.
        Task.Run(() => Cleanup()).FireAndForget();
    }

    private int Cleanup()
    {
        var filesRemoved = 0;
        var now = DateTime.UtcNow;

        lock (SyncRoot)
        {
            try
            {
                var searchPattern = "*.png";
                var files = Directory.EnumerateFiles(_path!, searchPattern).ToList();
                foreach (var file in files)
                {
                    var filename = Path.GetFileNameWithoutExtension(file);
                    // A Guid in "N" form is 32 characters, so shorter names cannot be cache files.
                    if (filename.Length < 32)
                    {
                        continue;
                    }

                    // Cache names hold exactly one underscore, between the id and the hex tick
                    // count.
                    var splits = filename.Split('_');
                    if (splits.Length != 2)
                    {
                        continue;
                    }

                    var cameraId = splits[0];
                    if (!Guid.TryParse(cameraId, out _))
                    {
                        continue;
                    }

                    // Age is judged by last access time, not by the timestamp in the name.
                    var lastAccess = File.GetLastAccessTimeUtc(file);
                    if (now - lastAccess >= CleanupTimeout)
                    {
                        File.Delete(file);
                        filesRemoved++;
                    }
                    else
                    {
                        var guid = new Guid(cameraId);
                        var values = splits[1];
                        // Reverses the naming in SaveOnDiskAsync, turning the hex tick count back
                        // into a DateTime. For example, "FF" gives 255 ticks.
                        var timestamp = new DateTime(Convert.ToInt64(values, 16));
                        _allCacheFiles.Add(new ThubmailCacheFile(guid, timestamp, file));
                    }
                }
            }
            catch (Exception exception)
            {
                Application.Current.Trace("Failed to cleanup thumbnail service", exception);
            }
        }

        if (filesRemoved > 0)
        {
            Console.WriteLine($"{filesRemoved} thumbnail cache files were deleted.");
        }

        return filesRemoved;
    }

    private async Task<byte[]?> TryLoadFromDiskAsync(Guid entityId, DateTime? timestamp = default)
    {
        if (entityId == Guid.Empty)
            return null;

        // Stays empty when the index is empty or has no entry at the requested time, so the method
        // returns null.
        string filePath = "";
        // The lock covers only the following if block, so the file is read without holding it.
        lock (SyncRoot)
        if (_allCacheFiles.Any())
        {
            var matchingFiles = _allCacheFiles.Where(x => x.CameraOrThumbnailId == entityId).ToList();
            if (!matchingFiles.Any())
                return null;

            if (timestamp.HasValue)
            {
                var utcTimestamp = timestamp.Value.ToUniversalTime();
                // DateTime equality compares ticks only, so entries parsed by Cleanup with an
                // unspecified Kind still match a UTC request.
                var match = matchingFiles.FirstOrDefault(x => x.Timestamp == utcTimestamp);
                if (match != null)
                    filePath = match.FilePath;
            }
            else
            {
                var match = matchingFiles.Where(x => x.IsInInterval(CleanupTimeout)).OrderByDescending(x => x.Timestamp).FirstOrDefault();
                if (match != null)
                    filePath = match.FilePath;
            }
        }

        byte[]? raw = default;
        if (!string.IsNullOrEmpty(filePath))
        {
            try
            {
                using (var stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // The buffer is sized to the whole file, which is read in a single call.
                    raw = new byte[stream.Length];
                    await stream.ReadAsync(raw, 0, (int)stream.Length);
                }
            }
            catch (IOException exception)
            {
                Application.Current.Trace($"Unable to read file {filePath}", exception);
            }
        }

        return raw;
    }

    private async Task SaveOnDiskAsync(Guid entityId, Guid? thumbnailId, DateTime? timestamp, byte[] thumbnail, bool forceOverwrite = false)
    {
        if (thumbnail == null || thumbnail.Length == 0)
            return;

        var cacheId = entityId;
        if (thumbnailId is { } thumbId && thumbId != Guid.Empty)
        {
            cacheId = thumbId;
        }

        DateTime utcTime = DateTime.MinValue;
        // The name is the 32-hex-digit id, then "_" and the UTC ticks in hex, e.g. ticks 255 give
        // "_FF".
        var filename = cacheId.ToString("N");
        if (timestamp.HasValue)
        {
            utcTime = timestamp.Value.ToUniversalTime();
            var bits = utcTime.Ticks;
            filename += $"_{bits:X}";
        }
        else
        {
            utcTime = DateTime.UtcNow;
            filename += $"_{utcTime.Ticks:X}";
        }

        var filePath = Path.Combine(_path!, $"{filename}.png");
        var exists = File.Exists(filePath);
        // If the file already exists and forceOverwrite is false, nothing is written and the index
        // is left unchanged.
        if (!exists || forceOverwrite)
        {
            try
            {
                using (var stream = new FileStream(filePath, FileMode.Create))
                {
                    await stream.WriteAsync(thumbnail, 0, thumbnail.Length);
                }

                // The file is indexed only after the write completes, so a failed write leaves no
                // entry.
                lock (SyncRoot)
                    _allCacheFiles.Add(new ThubmailCacheFile(cacheId, utcTime, filePath));
            }
            catch (IOException exception)
            {
                Application.Current.Trace($"Unable to save file {filePath}", exception);
            }
        }
    }
}
