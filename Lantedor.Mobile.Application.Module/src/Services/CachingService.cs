/*
 * Stores byte arrays as files in a FileCache folder under the system temp path, one file per cache
 * key name. Construction creates the folder and starts a background sweep that deletes old cache
 * images. Inserts and lookups go straight to the file system. Inserts never replace an existing
 * file, so the first data saved under a name stays until the sweep removes it.
 */
using System.Diagnostics;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Provides caching services.
/// </summary>
internal sealed class CachingService : ICachingService
{
	private const string CacheFolderName = "FileCache";
    private string _path;
    private readonly ILogger _logger;
    /// <summary>
    /// A file whose last access is at least this old is deleted by the sweep.
    /// </summary>
    private readonly TimeSpan CleanupTimeout = TimeSpan.FromDays(7);
    /// <summary>
    /// Only Cleanup takes this lock; reads and writes do not.
    /// </summary>
    private readonly object SyncRoot = new object();

    public CachingService(IWorkspaceSecurityCenterClient scClient, ILogger<CachingService> logger)
    {
        Init();
        _logger = logger;
    }

    /// <inheritdoc/>        
    public Task<bool> InsertAsync(ICacheKey key, byte[] data)
    {
        return SaveOnDiskAsync(key, data);
    }

    /// <inheritdoc/>        
    public Task<byte[]?> TryRetrieveAsync(ICacheKey key)
    {
        return TryLoadFromDiskAsync(key);
    }

    /// <summary>
    /// Initializes the cache.
    /// </summary>
    private void Init()
    {
        var userTempDir = Path.GetTempPath();
        _path = Path.Combine(userTempDir, CacheFolderName);
        if (!Directory.Exists(_path))
            Directory.CreateDirectory(_path);

        // The sweep runs on a thread-pool task that is not awaited, so the constructor returns
        // before the sweep finishes.
        Task.Run(() => Cleanup());
    }

    /// <summary>
    /// Removes cache files older than max days
    /// </summary>
    /// <returns>Number of deleted files</returns>
    private int Cleanup()
    {
        int filesDeleted = 0;
        DateTime now = DateTime.UtcNow;

        // Critical section, lock access to critical section.
        lock (SyncRoot)
        {
            var pattern = $"*.png";
            var files = Directory.EnumerateFiles(_path, pattern);
            foreach (var file in files)
            {
                var filename = Path.GetFileNameWithoutExtension(file);
                // Only .png files whose name starts with 32 characters that parse as a GUID are
                // considered, for example a 32-hex-digit name followed by a suffix. Anything else
                // in the folder is left alone.
                if (filename.Length < 32)
                    continue;

                var guidPart = filename.Substring(0, 32);
                if (!Guid.TryParse(guidPart, out _))
                    continue;

                var lastAccessTimeUtc = File.GetLastAccessTimeUtc(file);
                // With the seven-day timeout, a file last accessed eight days ago is deleted and
                // one accessed six days ago is kept.
                if ((now - lastAccessTimeUtc) >= CleanupTimeout)
                {
                    File.Delete(file);
                    filesDeleted++;
                }
            }
        }

        if (filesDeleted > 0)
        {
            Console.WriteLine($"{filesDeleted} thumbnail cache files were deleted.");
        }
        return filesDeleted;
    }

    private async Task<byte[]?> TryLoadFromDiskAsync(ICacheKey key)
    {
        var filename = key?.Name;
        // A null key or an empty name yields null without touching the disk, and so does a name
        // with no matching file.
        if (string.IsNullOrEmpty(filename)) return null;

        byte[]? data = null;

        {
            var filePath = Path.Combine(_path, key.Name);
            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                try
                {
                    Lantedor.Mobile.Core.ApplicationExtensions.Trace(Microsoft.Maui.Controls.Application.Current, "Performance", "Reading cache from disk", "Cache location: " + filePath);
                    using (var stream = File.Open(filePath, FileMode.Open, System.IO.FileAccess.Read, FileShare.Read))
                    {
                        // The whole file is read into a buffer sized to its length. An IOException
                        // is logged and leaves the result null.
                        data = new byte[stream.Length];
                        await stream.ReadAsync(data, 0, (int)stream.Length);
                    }
                }
                catch (IOException ex)
                {
                    _logger?.LogError(ex, "Unable to read file {filePath}", filePath);
                }
            }
        }

        return data;
    }

    private async Task<bool> SaveOnDiskAsync(ICacheKey key, byte[] data, bool forceOverwrite = false)
    {
        var filename = key?.Name;
        if (string.IsNullOrEmpty(filename)) return false;

        // A null key or an empty name returns false before this check, so null data throws only
        // when the name is usable.
        if (data == null) throw new ArgumentException("Empty data");

        bool success = false;

        {
            string filePath = Path.Combine(_path, filename);
            // forceOverwrite defaults to false and InsertAsync does not pass it. Saving under a
            // name that already has a file therefore returns false and keeps the old bytes.
            if (!File.Exists(filePath) || forceOverwrite)
            {
                try
                {
                    Lantedor.Mobile.Core.ApplicationExtensions.Trace(Microsoft.Maui.Controls.Application.Current, "Performance", "Saving cache to disk", "Cache location: " + filePath);
                    using (var stream = new FileStream(filePath, FileMode.Create, System.IO.FileAccess.Write, FileShare.None))
                    {
                        await stream.WriteAsync(data, 0, data.Length);
                    }
                    success = true;
                }
                catch (IOException ex)
                {
                    _logger?.LogError(ex, "Unable to save file {filePath}", filePath);
                }
            }
        }

        return success;
    }
}
