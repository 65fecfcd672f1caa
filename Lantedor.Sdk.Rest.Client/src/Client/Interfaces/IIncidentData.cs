using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Entity for incident data
    /// </summary>
    public interface IIncidentData : IFieldObject
    {
        /// <summary>
        /// Guid of the incident. If specified, the incident will be updated, otherwise a new one will be created.
        /// </summary>
        /// <value>
        /// The GUID.
        /// </value>
        [Field("Guid")]
        System.Guid? Guid { get; set; }

        /// <summary>
        /// Alarm instance linked to this incident (if any, otherwise 0).
        /// </summary>
        /// <value>
        /// The alarm instance.
        /// </value>
        [Field("AlarmInstance")]
        int? AlarmInstance { get; set; }

        /// <summary>
        /// Category of the incident.
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        [Field("Category")]
        string? Category { get; set; }

        /// <summary>
        /// Additional data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [Field("Data")]
        string? Data { get; set; }

        /// <summary>
        /// Event type.
        /// </summary>
        /// <value>
        /// The event.
        /// </value>
        [Field("Event")]
        string? Event { get; set; }

        /// <summary>
        /// Gets or sets the event entities.
        /// </summary>
        /// <value>
        /// The event entities.
        /// </value>
        [Field("EventEntities")]
        IList<System.Guid>? EventEntities { get; set; }

        /// <summary>
        /// Formatted incident description.
        /// </summary>
        /// <value>
        /// The formatted text.
        /// </value>
        [Field("FormattedText")]
        string? FormattedText { get; set; }

        /// <summary>
        /// Notes about what happened and description of what was done to handle it.
        /// </summary>
        /// <value>
        /// The notes.
        /// </value>
        [Field("Notes")]
        string? Notes { get; set; }

        /// <summary>
        /// Entities to which the incident report is sent. The users configured to receive incident reports for those entities will be notified.
        /// </summary>
        /// <value>
        /// The references.
        /// </value>
        [Field("References")]
        IList<System.Guid>? References { get; set; }

        /// <summary>
        /// The Security Desk user creating the incident. If not specified, the API user will be used, if this fails as well, the {host}$ default user will be used.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        [Field("Source")]
        System.Guid? Source { get; set; }

        /// <summary>
        /// Allows an incident to inherit the FormattedText field from the source report template.
        /// </summary>
        /// <value>
        /// The template.
        /// </value>
        [Field("Template")]
        System.Guid? Template { get; set; }

        /// <summary>
        /// Creation time of the incident. If not specified, the time of the creation is used.
        /// </summary>
        /// <value>
        /// The timestamp.
        /// </value>
        [Field("Timestamp")]
        DateTime? Timestamp { get; set; }

        /// <summary>
        /// Title of the incident.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        [Field("Title")]
        string? Title { get; set; }

        /// <summary>
        /// Latitude from where the incident originated.
        /// </summary>
        /// <value>
        /// The latitude.
        /// </value>
        [Field("Latitude")]
        double? Latitude { get; set; }

        /// <summary>
        /// Longitude from where the incident originated.
        /// </summary>
        /// <value>
        /// The longitude.
        /// </value>
        [Field("Longitude")]
        double? Longitude { get; set; }

        /// <summary>
        /// Additional data attached to the Incident
        /// </summary>
        [Field("AttachedData")]
        IList<IIncidentAttachedKind>? AttachedData { get; set; }
    }
}
