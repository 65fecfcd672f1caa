using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// IManualEntry defines the interface for manual entries, representing individual entries in the manual for a specific configuration card.
    /// </summary>
    public interface IManualEntry : IFieldObject
    {
        /// <summary>
        /// The name or identifier of the manual entry.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The access status indicating whether the entry is granted or denied access.
        /// </summary>
        string AccessStatus { get; set; }

        /// <summary>
        /// The unique identifier of the associated Cardholder to whom this Credential belongs.
        /// </summary>
        /// <value>The cardholder identifier</value>
        Guid Cardholder { get; set; }

        /// <summary>
        /// The mode of expiration for the credential; either full or embedded.
        /// </summary>
        string ExpirationMode { get; set; }

        /// <summary>
        /// The specific expiration date of the manual entry.
        /// </summary>
        DateTime ExpirationDate { get; set; }

        /// <summary>
        /// The date when the manual entry becomes active.
        /// </summary>
        DateTime ActivationDate { get; set; }

        /// <summary>
        /// Gets or sets the duration in days for which a manual entry to a cardholder is valid.
        /// </summary>
        int ExpirationDuration { get; set; }

        /// <summary>
        /// Gets the unique identifier of the credential format Identifier.
        /// </summary>
        Guid Format { get; set; }

        /// <summary>
        /// Gets the unique identifier of the partition in which this ManualEntry resides.
        /// </summary>
        Guid Partition { get; set; }

        /// <summary>
        /// A list of values associated with the manual entry.
        /// </summary>
        IList<IFormatFieldValue> Values { get; set; }
    }
}
