using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Interface definition for Rest Route entity
    /// </summary>
    public interface IRouteEntity : IEntity
    {
        #region Properties

        /// <summary>
        /// Detected transports form endpoint 1 to endpoint 2
        /// </summary>
        [Field("DetectedTransportsFrom1To2")]
        [FieldValidFlags(1024u)]
        string DetectedTransportsFrom1To2 { get; }

        /// <summary>
        /// Detected transports form endpoint 2 to endpoint 1
        /// </summary>
        [Field("DetectedTransportsFrom2To1")]
        [FieldValidFlags(1024u)]
        string DetectedTransportsFrom2To1 { get; }

        /// <summary>
        /// First endpoint
        /// </summary>
        [Field("EndPoint1")]
        [FieldValidFlags(2u)]
        Guid EndPoint1 { get; set; }

        /// <summary>
        /// Second endpoint
        /// </summary>
        [Field("EndPoint2")]
        [FieldValidFlags(2u)]
        Guid EndPoint2 { get; set; }

        /// <summary>
        /// Supported transports
        /// </summary>
        [Field("SupportedTransports")]
        [FieldValidFlags(2u)]
        string SupportedTransports { get; set; }

        /// <summary>
        /// Flag indicating whether endpoint 1 should use private address to communicate with endpoint 2
        /// </summary>
        [Field("UsePrivateAddressFrom1To2")]
        [FieldValidFlags(2u)]
        bool UsePrivateAddressFrom1To2 { get; set; }

        /// <summary>
        /// Flag indicating whether endpoint 2 should use private address to communicate with endpoint 1
        /// </summary>
        [Field("UsePrivateAddressFrom2To1")]
        [FieldValidFlags(2u)]
        bool UsePrivateAddressFrom2To1 { get; set; }
        #endregion
    }
}
