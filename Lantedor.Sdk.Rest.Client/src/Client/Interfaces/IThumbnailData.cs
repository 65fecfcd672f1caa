/*
 * Carries a camera Guid, timestamp, raw thumbnail bytes, context Guid and latest frame time, the
 * same members as IThumbnailResult.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System;

    public interface IThumbnailData : IFieldObject
    {
        Guid Camera { get; set; }

        DateTime Timestamp { get; set; }

        byte[] Thumbnail { get; set; }

        Guid Context { get; set; }

        DateTime LatestFrame { get; set; }
    }
}
