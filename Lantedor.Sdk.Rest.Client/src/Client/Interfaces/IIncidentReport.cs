/*
 * Incident report filter: nullable criteria stay null until assigned, list criteria are get-only
 * and filled in place, and QueryAsync runs the report through a client.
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
    public interface IIncidentReport : IBaseReport
    {
        int? AlarmInstance { get; set; }

        /// <summary>
        /// Creation, incident and modification times each have their own nullable start and end
        /// bound.
        /// </summary>
        DateTime? CreationTimeEnd { get; set; }

        DateTime? CreationTimeStart { get; set; }

        string EventType { get; set; }

        DateTime? IncidentTimeEnd { get; set; }

        DateTime? IncidentTimeStart { get; set; }

        DateTime? ModificationTimeEnd { get; set; }

        DateTime? ModificationTimeStart { get; set; }

        string Notes { get; set; }

        string NotesSearchMode { get; set; }

        string Title { get; set; }

        int? TopResult { get; set; }

        List<string> Categories { get; }

        List<Guid> Guids { get; }

        List<Guid> ReferenceGuids { get; }

        /// <summary>
        /// The result exposes its incidents as a list of IIncident records.
        /// </summary>
        Task<Interfaces.IIncidentReportResult> QueryAsync(Interfaces.ISecurityCenterClient client, CancellationToken? token = null);
    }
}
