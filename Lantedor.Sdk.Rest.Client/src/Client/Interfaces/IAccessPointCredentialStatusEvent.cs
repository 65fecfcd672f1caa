using System;

using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an access point credential status event.
    /// </summary>
    public interface IAccessPointCredentialStatusEvent : ITimezoneEvent, IRoutableEvent, IFieldObject
    {
        /// <summary>
        /// Gets or sets the guid of the credentials
        /// </summary>
        Guid CredentialGuid { get; set; }

        /// <summary>
        /// Gets or sets the guids of the credentials description.
        /// </summary>
        string CredentialGuidDesc { get; set; }

        /// <summary>
        /// Gets or sets the guid of the door side.
        /// </summary>
        Guid DoorSideGuid { get; set; }

        /// <summary>
        /// Gets the display name of the access point.
        /// </summary>
        string DoorSideGuidDesc { get; set; }

        /// <summary>
        /// Gets type of door side guid.
        /// </summary>
        string DoorSideGuidType { get; set; }
    }
}
