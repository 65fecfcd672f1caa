/*
 * Declares the same five members as IThumbnailData, yet as a separate type it cannot be assigned
 * to one without conversion.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System;

    public interface IThumbnailResult : IFieldObject
    {
        Guid Camera { get; set; }

        DateTime Timestamp { get; set; }

        byte[] Thumbnail { get; set; }

        Guid Context { get; set; }

        DateTime LatestFrame { get; set; }
    }
}
