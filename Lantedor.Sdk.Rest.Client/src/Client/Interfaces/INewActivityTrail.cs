using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an activity trail for new entity.
    /// </summary>
    public interface INewActivityTrail : IFieldObject
    {
        /// <summary>
        /// Gets or sets the template identifier.
        /// </summary>
        int TemplateId { get; set; }

        /// <summary>
        /// Gets or sets the activity type.
        /// </summary>
        Guid ActivityType { get; set; }

        /// <summary>
        /// Gets or sets the initiator.
        /// </summary>
        Guid Initiator { get; set; }

        /// <summary>
        /// Gets or sets the impacted entity.
        /// </summary>
        Guid ImpactedEntity { get; set; }

        /// <summary>
        /// Gets or sets the machine name.
        /// </summary>
        string MachineName { get; set; }

        /// <summary>
        /// Gets or sets the application type.
        /// </summary>
        string AppType { get; set; }

        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        IList<IActivityTrailParameter> Parameters { get; set; }

        /// <summary>
        /// Gets or sets the application version.
        /// </summary>
        string AppVersion { get; set; }
    }
}
