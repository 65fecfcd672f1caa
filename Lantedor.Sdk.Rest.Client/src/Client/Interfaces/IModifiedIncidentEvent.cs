using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a modified incident event.
    /// </summary>
    public interface IModifiedIncidentEvent : IRoutableEvent
    {
        /// <summary>
        /// Gets or sets the unique identifier of the incident.
        /// </summary>
        System.Guid IncidentId { get; set; }

        /// <summary>
        /// Gets or sets the note associated with the incident.
        /// </summary>
        string IncidentNote { get; set; }

        /// <summary>
        /// Gets or sets the timestamp of the incident.
        /// </summary>
        DateTime IncidentTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the title of the incident.
        /// </summary>
        public string IncidentTitle { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this object is deleted.
        /// </summary>
        bool IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets the latitude of the incident.
        /// </summary>
        double? Latitude { get; set; }

        /// <summary>
        /// Gets or sets the longitude of the incident.
        /// </summary>
        double? Longitude { get; set; }

        /// <summary>
        /// Gets or sets the list of entities referenced by the incident.
        /// </summary>
        IList<Guid> ReferencedEntities { get; set; }
    }
}
