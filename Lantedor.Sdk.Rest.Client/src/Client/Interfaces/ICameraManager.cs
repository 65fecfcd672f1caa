/*
 * Declares camera operations beyond the general entity manager: deleting a camera and generating
 * thumbnails, both asynchronous, each with an optional cancellation token that defaults to null.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICameraManager : IEntityManager
    {
        System.Threading.Tasks.Task<IRestResponse> DeleteCameraAsync(System.Guid cameraId, bool deleteVideoArchives, System.Nullable<System.Threading.CancellationToken> token = null);
        /// <summary>
        /// Takes a list of thumbnail requests and returns a list of thumbnail results.
        /// </summary>
        System.Threading.Tasks.Task<System.Collections.Generic.List<IThumbnailResult>> GenerateThumbnailsAsync(System.Collections.Generic.List<IGenerateThumbnail> value, System.Nullable<System.Threading.CancellationToken> token = null);
    }
}
