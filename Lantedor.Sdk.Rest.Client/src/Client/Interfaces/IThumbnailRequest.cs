/*
 * Field object of thumbnail query options in which the times, count and timeout are nullable.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System;

    public interface IThumbnailRequest : IFieldObject
    {
        DateTime? Time { get; set; }

        DateTime? StartTime { get; set; }

        DateTime? EndTime { get; set; }

        int? Count { get; set; }

        /// <summary>
        /// Width is a plain int, so unlike Count and Timeout it cannot be left null.
        /// </summary>
        int Width { get; set; }

        int? Timeout { get; set; }

        Guid Context { get; set; }

        bool IsHighPrecision { get; set; }
    }
}
