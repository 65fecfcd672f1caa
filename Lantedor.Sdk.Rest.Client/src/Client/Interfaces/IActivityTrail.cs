using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an activity trails
    /// </summary>
    public interface IActivityTrail : IReportInstanceResult
    {
        /// <summary>
        /// Gets or sets the activity ID.
        /// </summary>
        int ActivityId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        string InitiatorEntityName { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        Guid InitiatorEntityId { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        string InitiatorEntityType { get; set; }

        /// <summary>
        /// Gets or sets the specific version.
        /// </summary>
        string InitiatorEntityVersion { get; set; }

        /// <summary>
        /// Gets or sets the activity.
        /// </summary>
        Guid Activity { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        string ImpactedEntityName { get; set; }

        /// <summary>
        /// Gets or sets the impacted entity id.
        /// </summary>
        Guid ImpactedEntityId { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        string ImpactedEntityType { get; set; }

        /// <summary>
        /// Gets or sets the specific version.
        /// </summary>
        string ImpactedEntityVersion { get; set; }

        /// <summary>
        /// Gets or sets the machine.
        /// </summary>
        string Machine { get; set; }

        /// <summary>
        /// Gets or sets the application.
        /// </summary>
        string ApplicationType { get; set; }

        /// <summary>
        /// Gets or sets the application version.
        /// </summary>
        string ApplicationVersion { get; set; }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        DateTime TimestampUtc { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        string ImpactedEntityName2 { get; set; }

        /// <summary>
        /// Gets or sets the impacted entity id.
        /// </summary>
        Guid ImpactedEntityId2 { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        string ImpactedEntityType2 { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        string ImpactedEntityVersion2 { get; set; }

        /// <summary>
        /// Gets or sets the original initiator entity id.
        /// </summary>
        Guid OriginalInitiatorEntityId { get; set; }

        /// <summary>
        /// Gets or sets the original initiator entity name.
        /// </summary>
        string OriginalInitiatorEntityName { get; set; }
    }
}
