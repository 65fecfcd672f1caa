using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an Activity Trails report.
    /// </summary>
    public interface IActivityTrailsReport : IBaseReport
    {
        /// <summary>
        /// Gets a list of applications.
        /// </summary>
        List<string> Applications { get; }

        /// <summary>
        /// Gets a list of impacted entities.
        /// </summary>
        List<Guid> ImpactedEntities { get; }

        /// <summary>
        /// Gets a list of impacted secondary entities.
        /// </summary>
        List<Guid> ImpactedEntitiesSecondary { get; }

        /// <summary>
        /// Gets a list of initiator entities.
        /// </summary>
        List<Guid> InitiatorEntities { get; }

        /// <summary>
        /// Gets or sets the profile guid.
        /// </summary>
        Guid? Instigator { get; set; }

        /// <summary>
        /// Gets or sets the limit.
        /// </summary>
        int? TopResult { get; set; }
    }
}
