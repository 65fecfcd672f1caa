using System;
using System.Collections.Generic;

using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a generic Access Control event interface
    /// </summary>
    public interface IAccessEvent : ITimezoneEvent, IRoutableEvent, IFieldObject
    {
        /// <summary>
        /// Gets or sets the guid of the cardholder.
        /// </summary>
        Guid Cardholder { get; set; }

        /// <summary>
        /// Gets cardholder display name.
        /// </summary>
        string CardholderDesc { get;  set; }

        /// <summary>
        /// Gets the type of the cardholder.
        /// </summary>
        string CardholderType { get;  set; }

        /// <summary>
        /// Gets or sets the guids of the credentials
        /// </summary>
        IList<Guid> Credentials { get; set; }

        /// <summary>
        /// Gets or sets the guid of the door side.
        /// </summary>
        Guid DoorSideGuid { get; set; }

        /// <summary>
        /// Gets the display name of the access point.
        /// </summary>
        string DoorSideGuidDesc { get;  set; }

        /// <summary>
        /// Gets type of door side guid.
        /// </summary>
        string DoorSideGuidType { get;  set; }
    }
}
