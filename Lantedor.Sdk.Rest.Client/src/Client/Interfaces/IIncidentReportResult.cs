/*
 * Incident report result that adds a list of incidents to the common report result.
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
    /// <summary>
    /// Contract of <see cref="IncidentReportResult"/>.
    /// </summary>
    public interface IIncidentReportResult : IReportResult
    {
        /// <summary>
        /// Get-only: callers can change the list's contents but cannot replace the list.
        /// </summary>
        List<Interfaces.IIncident> Incidents { get; }
    }
}
