/*
 * Field object pairing a Guid Id with a StreamUsage string, both settable.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System;

    public interface IStreamUsageInfo : IFieldObject
    {
        Guid Id { get; set; }

        string StreamUsage { get; set; }
    }
}
