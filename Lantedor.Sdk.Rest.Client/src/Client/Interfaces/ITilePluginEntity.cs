/*
 * Entity contract whose seven Field properties all carry FieldValidFlags(2u), each mapped to a
 * field of the same name.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Attributes;
    using System;

    public interface ITilePluginEntity : IEntity, IRestObject
    {
        [Field("Context")]
        [FieldValidFlags(2u)]
        string Context { get; set; }

        [Field("ContextId")]
        [FieldValidFlags(2u)]
        Guid ContextId { get; set; }

        /// <summary>
        /// File and the two raw image strings are get-only, while Context, ContextId, Url and
        /// UrlDisplayMode can be set.
        /// </summary>
        [Field("File")]
        [FieldValidFlags(2u)]
        Guid File { get; }

        [Field("RawLargeImage")]
        [FieldValidFlags(2u)]
        string RawLargeImage { get; }

        [Field("RawSmallImage")]
        [FieldValidFlags(2u)]
        string RawSmallImage { get; }

        [Field("Url")]
        [FieldValidFlags(2u)]
        string Url { get; set; }

        [Field("UrlDisplayMode")]
        [FieldValidFlags(2u)]
        string UrlDisplayMode { get; set; }
    }
}
