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
    /// Attached Kind for incident.
    /// </summary>
    public interface IIncidentAttachedKind : IFieldObject
    {
        /// <summary>
        /// Attached Data Entry For Incident.
        /// </summary>
        /// <value>
        /// The attached data entry for incident.
        /// </value>
        [Field("Kind")]
        string? Kind { get; set; }

        /// <summary>
        /// Gets or sets the attached data.
        /// </summary>
        /// <value>
        /// The attached data.
        /// </value>
        [Field("AttachedData")]
        IList<IIncidentAttachedDataEntry>? AttachedData { get; set; }
    }
}
