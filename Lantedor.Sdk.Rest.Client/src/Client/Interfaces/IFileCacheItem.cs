/*
 * Describes one cached file: raw bytes, local path, extension and length, the file and related
 * entity Guids, a context string and the last UTC access time.
 */
using System;
using System.ComponentModel;

using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Defines the <see cref="IFileCacheItem" />
    /// </summary>
    public interface IFileCacheItem : INotifyPropertyChanged, IDisposable, IFieldObject
    {
        byte[] Data { get; set; }
        string Context { get; set; }
        string LocalFilePath { get; set; }
        Guid RelatedEntityGuid { get; set; }
        Guid FileGuid { get; set; }
        long FileLength { get; set; }
        DateTime LastAccessTimeUtc { get; set; }
        string Extension { get; set; }
    }
}
