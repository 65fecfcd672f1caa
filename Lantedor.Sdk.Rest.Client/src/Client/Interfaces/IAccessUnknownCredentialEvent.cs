using System;

using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an access unknown credential event
    /// </summary>
    public interface IAccessUnknownCredentialEvent : IAccessEvent, IFieldObject
    {
        /// <summary>
        /// Gets the bit length.
        /// </summary>
        uint BitLength { get; set; }

        /// <summary>
        /// Gets the card format guid.
        /// </summary>
        Guid CardFormat { get; set; }

        /// <summary>
        /// Gets the credential type.
        /// </summary>
        string CredentialType { get; set; }

        /// <summary>
        /// Gets the unique ID
        /// </summary>
        string UniqueID { get; set; }
    }
}
