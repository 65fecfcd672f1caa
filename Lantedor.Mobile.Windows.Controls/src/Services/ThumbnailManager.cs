/*
 * Fetches camera thumbnails, first from a local cache service and then from the server for any
 * misses. FetchThumbnailsAsync looks up each request in the cache; if the misses number at most
 * BatchSize, it fetches them inline and returns them with the hits, otherwise it returns only the
 * hits and hands the misses to ProcessBatch, which delivers them later through ThumbnailsReceived.
 * Server fetches go through GetThumbnails and GenerateThumbnailsAsync, which run one transaction
 * per batch. Each fetched thumbnail is written back to the cache without awaiting the write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Windows.Controls.Services
{
    /// <summary>
    /// Identifies one thumbnail in one of two ways: by a stored thumbnail id, or by camera plus
    /// time. A ThumbnailId of Guid.Empty selects the second way.
    /// </summary>
    public class ThumbnailRequest
    {
        public Guid CameraId { get; set; }
        public Guid ThumbnailId { get; set; }
        public DateTime? Timestamp { get; set; }
        
        public ThumbnailRequest(Guid cameraId, Guid thumbnailId)
        {
            CameraId = cameraId;
            ThumbnailId = thumbnailId;
            Timestamp = null;
        }

        /// <summary>
        /// ThumbnailId is left at Guid.Empty, so GenerateThumbnailsAsync asks the camera to
        /// generate an image at Timestamp instead of reading a stored file.
        /// </summary>
        public ThumbnailRequest(Guid cameraId, DateTime timestamp)
        {
            CameraId = cameraId;
            Timestamp = timestamp;
        }
    }
    
    public class ThumbnailResponse
    {
        public ThumbnailRequest Request { get; set; }
        public byte[] Thumbnail { get; set; }
        /// <summary>
        /// Set when the bytes were read from the files cache by ThumbnailId; GetThumbnails uses it
        /// to choose the cache key.
        /// </summary>
        public bool FromThumbnailId { get; set; }
        public ThumbnailResponse(ThumbnailRequest request, byte[] thumbnail)
        {
            Request = request;
            Thumbnail = thumbnail;
        }
    }
    
    public sealed class ThumbnailManager : IThumbnailManager
    {
        private readonly IThumbnailService _thumbnailService;
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly ILogger _logger;

        /// <summary>
        /// Maximum number of requests sent in one server transaction. FetchThumbnailsAsync also
        /// uses it as the threshold above which misses are delivered in the background.
        /// </summary>
        private const int BatchSize = 10;
        public const int ThumbnailWidth = 320;
        
        /// <summary>
        /// Raised only from ProcessBatch, once per batch that returned data, after
        /// FetchThumbnailsAsync has already returned its cached results.
        /// </summary>
        public event EventHandler<List<ThumbnailResponse>> ThumbnailsReceived;
        
        public ThumbnailManager(IThumbnailService thumbnailService, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, ILogger<ThumbnailManager> logger)
        {
            _thumbnailService = thumbnailService;
            _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
            _logger = logger;
        }

        private async Task ProcessBatch(List<ThumbnailRequest> requests, CancellationToken token)
        {
            if (requests.Any())
            {
                // Ceiling division: 23 requests give (23 + 9) / 10 = 3 batches, of sizes 10, 10
                // and 3.
                int batches = (requests.Count + BatchSize - 1) / BatchSize;
                for (int i = 0; i < batches; i++)
                {
                    if (token.IsCancellationRequested)
                        return;

                    var tuple = await GetThumbnails(requests.Skip(i * BatchSize).Take(BatchSize).ToList(), token);

                    if (tuple.Item1.Any())
                    {
                        ThumbnailsReceived?.Invoke(this, tuple.Item1);
                    }

                    // Checked after the event is raised, so thumbnails already fetched are still
                    // delivered but are not cached once cancellation is requested.
                    if (token.IsCancellationRequested)
                        return;

                    if (tuple.Item2.Any())
                    {
                        foreach (var cacheEntry in tuple.Item2)
                        {
                            _thumbnailService.InsertAsync(cacheEntry).FireAndForget();
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Queues one operation per request into a single transaction; the callbacks append to
        /// result only while ExecuteAsync runs. In generation mode one request can add several
        /// responses, because the callback adds one response per returned item.
        /// </summary>
        private async Task<List<ThumbnailResponse>> GenerateThumbnailsAsync(SecurityCenterClient client, List<ThumbnailRequest> requests, int width, CancellationToken token)
        {
            var result = new List<ThumbnailResponse>();
            using (Lantedor.Sdk.Rest.Client.Client.Transaction transaction = client.CreateTransaction())
            {
                foreach (var item in requests)
                {
                    ICameraEntity cam = client.CreateLocalEntity<ICameraEntity>(item.CameraId);
                    if (item.ThumbnailId == Guid.Empty)
                    {
                        // A request without Timestamp gets a thumbnail for the current UTC time.
                        var thumbnailRequest = new CameraEntity.ThumbnailRequest { Time = item.Timestamp ?? DateTime.UtcNow, Width = width };
                        await transaction.QueueAsync(cam.GenerateThumbnailsAsync(thumbnailRequest, token),
                            tn =>
                            {
                                result.AddRange(tn.Select(t => new ThumbnailResponse(item, t.Thumbnail)));
                                return Task.CompletedTask;
                            });
                    }
                    else
                    {
                        await transaction.QueueAsync(cam.GetFilesCacheAsync(item.ThumbnailId),
                            tn =>
                            {
                                ThumbnailResponse response = new ThumbnailResponse(item, tn.Data) { FromThumbnailId = true };
                                result.Add(response);
                                return Task.CompletedTask;
                            });
                    }
                }
                await transaction.ExecuteAsync(token).ConfigureAwait(false);
            }
            return result;
        }
        
        private async Task<Tuple<List<ThumbnailResponse>, List<ThumbnailCacheEntry>>> GetThumbnails(List<ThumbnailRequest> requests, CancellationToken token)
        {
            var results = new List<ThumbnailResponse>();
            var toCache = new List<ThumbnailCacheEntry>();
            
            // Transactions are used only through the concrete SecurityCenterClient. With any other
            // client, both lists come back empty and nothing is cached.
            if (_workspaceSecurityCenterClient is not SecurityCenterClient scClient)
            {
                return new Tuple<List<ThumbnailResponse>, List<ThumbnailCacheEntry>>(results, toCache);
            }

            var thumbnails = await GenerateThumbnailsAsync(scClient, requests, ThumbnailWidth, token);
                    
            if (thumbnails.Any())
            {
                foreach (var thumbnailItem in thumbnails)
                {
                    // Cache key choice: id-based responses are stored under the thumbnail id and
                    // generated ones under the camera id, both with the request's Timestamp.
                    if (thumbnailItem.FromThumbnailId)
                    {
                        results.Add(thumbnailItem);
                        toCache.Add(new ThumbnailCacheEntry(thumbnailItem.Request.ThumbnailId, thumbnailItem.Request.Timestamp, thumbnailItem.Thumbnail));
                    }
                    else
                    {
                        results.Add(thumbnailItem);
                        toCache.Add(new ThumbnailCacheEntry(thumbnailItem.Request.CameraId, thumbnailItem.Request.Timestamp, thumbnailItem.Thumbnail));
                    }
                }
            }
            return new Tuple<List<ThumbnailResponse>, List<ThumbnailCacheEntry>>(results, toCache);
        }
        
        public async Task<List<ThumbnailResponse>> FetchThumbnailsAsync(List<ThumbnailRequest> requests, CancellationToken token)
        {
            var results = new List<ThumbnailResponse>();
            try
            {
                var toQuery = new List<ThumbnailRequest>();
                foreach (var request in requests)
                {
                    if (token.IsCancellationRequested)
                        return results;

                    // Guid.Empty is passed as null so the cache is searched by camera and
                    // timestamp rather than by thumbnail id.
                    var cachedThumbnail = await _thumbnailService.RetrieveAsync(request.CameraId, request.ThumbnailId == Guid.Empty ? null : request.ThumbnailId, request.Timestamp);

                    if (cachedThumbnail != null)
                    {
                        results.Add(new ThumbnailResponse(request, cachedThumbnail));
                    }
                    else
                    {
                        toQuery.Add(request);
                    }
                }
                
                if (token.IsCancellationRequested)
                    return results;

                if (toQuery.Any())
                {
                    // Example: 3 cache hits and 15 misses return the 3 hits at once, and the event
                    // later carries batches of 10 and then 5. This task is not awaited, so the
                    // catch below does not see its exceptions.
                    if (toQuery.Count > BatchSize)
                    {
                        ProcessBatch(toQuery, token).FireAndForget();
                        return results;
                    }
                    
                    if (token.IsCancellationRequested)
                        return results;

                    var tuple = await GetThumbnails(toQuery, token);
                    results.AddRange(tuple.Item1);
                    
                    if (token.IsCancellationRequested)
                        return results;
                    
                    if (tuple.Item2.Any())
                    {
                        foreach (var cacheEntry in tuple.Item2)
                        {
                            if (token.IsCancellationRequested)
                                return results;

                            // Cache inserts are not awaited; the caller gets its results without
                            // waiting for the writes.
                            _thumbnailService.InsertAsync(cacheEntry).FireAndForget();
                        }
                    }
                }

                return results;
            }
            catch (Exception e)
            {
                // Errors are logged and whatever was collected so far is returned instead of
                // throwing.
                _logger.LogError(e, "Failed to fetch thumbnails", Array.Empty<object>());
                return results;
            }
        }  

        public async Task<byte[]?> FetchThumbnailAsync(ThumbnailRequest request, CancellationToken token)
        {
            // A single request can never exceed BatchSize, so a miss is fetched inline rather than
            // through ThumbnailsReceived. Null means no bytes were obtained, for example after
            // cancellation or an error.
            var response = await FetchThumbnailsAsync(new List<ThumbnailRequest> { request }, token);

            if (response.Any())
            {
                return response.First().Thumbnail;
            }

            return null;
        }
    }
}
