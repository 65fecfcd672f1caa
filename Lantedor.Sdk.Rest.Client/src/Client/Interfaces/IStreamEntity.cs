/*
 * Entity contract exposing stream settings as Field-attributed properties whose field names match
 * the property names. The compression list is not a property and comes from one asynchronous call.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Attributes;
    using System;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;

    public interface IStreamEntity : IEntity, IRestObject
    {
        [Field("BlockSize")]
        int BlockSize { get; set; }

        /// <summary>
        /// Get-only here, unlike Device below, so the camera Guid cannot be reassigned through this
        /// interface.
        /// </summary>
        [Field("Camera")]
        Guid Camera { get; }

        [Field("ConfiguredConnection")]
        string ConfiguredConnection { get; set; }

        [Field("Device")]
        Guid Device { get; set; }

        [Field("IsPresent")]
        bool IsPresent { get; set; }

        [Field("LegacyConfigurations")]
        string LegacyConfigurations { get; set; }

        [Field("MulticastAddress")]
        string MulticastAddress { get; set; }

        [Field("MulticastPort")]
        int MulticastPort { get; set; }

        [Field("Number")]
        int Number { get; set; }

        [Field("StreamType")]
        string StreamType { get; set; }

        [Field("SupportedBlockSize")]
        string SupportedBlockSize { get; set; }

        [Field("SupportedConnection")]
        string SupportedConnection { get; set; }

        [Field("UDPPort")]
        int UDPPort { get; set; }

        /// <summary>
        /// Compressions are loaded by awaiting this call, which yields an ObservableCollection of
        /// ICompression rather than a stored field.
        /// </summary>
        Task<ObservableCollection<ICompression>> GetCompressionsAsync();
    }
}
