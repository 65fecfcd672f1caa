using System;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// IMap defines the interface for a map, which is the root object of a .gmp file.
    /// </summary>
    public interface IMap : IFieldObject
    {
        /// <summary>
        /// The unique identifier of the map provider.
        /// </summary>
        Guid? Provider { get; set; }

        /// <summary>
        /// The file extension for the map. Provided for web rendering purpose.
        /// </summary>
        string FileExtension { get; set; }

        /// <summary>
        /// The base64 encoded data of the map file.
        /// </summary>
        string FileData { get; set; }

        /// <summary>
        /// The zoom level of the map.
        /// </summary>
        int? ZoomLevel { get; set; }

        /// <summary>
        /// Represents the resolution of the map. E.g. 300 for 300 DPI.
        /// </summary>
        int? Resolution { get; set; }

        /// <summary>
        /// The scale factor of the map. E.g. 2 for 1:2 scale.
        /// </summary>
        int? ScaleFactor { get; set; }
    }
}
