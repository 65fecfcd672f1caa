/*
 * Incident record held by incident report results; unlike the field-object contracts, its
 * properties carry no Field attributes.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IIncident : IReportInstanceResult
    {
        Guid Guid { get; set; }

        Guid IncidentTemplate { get; set; }

        string Data { get; set; }

        string Note { get; set; }

        Guid CreatedBy { get; set; }

        Guid ModifiedBy { get; set; }

        string GuidReference { get; set; }

        DateTime CreationTimestamp { get; set; }

        DateTime ModificationTimestamp { get; set; }

        int AlarmInstance { get; set; }

        string EventType { get; set; }

        DateTime IncidentTimestamp { get; set; }

        string Category { get; set; }

        /// <summary>
        /// AttachedData is a plain string here, while the incident data contract exposes it as a
        /// list of attached kinds.
        /// </summary>
        string AttachedData { get; set; }

        string Title { get; set; }

        /// <summary>
        /// Latitude and Longitude are non-nullable doubles here, unlike their nullable counterparts
        /// in the incident data contract.
        /// </summary>
        double Latitude { get; set; }

        double Longitude { get; set; }
    }
}
