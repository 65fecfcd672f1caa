/*
 * Extends IEntity with three fields bound by the Field attribute: a cache Guid, a category string
 * and an XML info string.
 */
using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IFileEntity : IEntity
    {
        [Field("CacheGuid")]
        System.Guid CacheGuid { get; set; }

        [Field("FileCategory")]
        string FileCategory { get; set; }

        [Field("XmlInfo")]
        string XmlInfo { get; set; }
    }
}
