/*
 * Describes a health event search on the v2/reports/HealthEvents route with streamed responses
 * off. Callers set optional filters by severity, source, event type, machine name and insertion
 * time. QueryAsync returns the reply as a HealthReportResult.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class HealthEventReport : BaseReport, IHealthEventReport
    {
        public bool? CriticalEvents { get; set; }

        public List<string> EventSourceTypes { get; protected set; } = new List<string>();

        public List<string> HealthEvents { get; protected set; } = new List<string>();

        public string MachineName { get; set; }

        /// <summary>
        /// A free string sent as is beside MachineName; nothing here checks its value.
        /// </summary>
        public string MachineNameSearchMode { get; set; }

        public List<string> Severities { get; protected set; } = new List<string>();

        public List<Guid> Sources { get; protected set; } = new List<Guid>();

        /// <summary>
        /// Together these bound the insertion time; either may stay null, and both are passed
        /// through BuildNullableElem.
        /// </summary>
        public DateTime? InsertionTimeEnd { get; set; }
        public DateTime? InsertionTimeStart { get; set; }

        public HealthEventReport() : base("v2/reports/HealthEvents")
        {
            SupportStreamedResponse = false;
        }

        public async Task<IHealthReportResult> QueryAsync(ISecurityCenterClient client,
            CancellationToken? token = null)

        {
            return await client.QueryAsync<HealthReportResult>(this, token);
        }

        /// <summary>
        /// Parameters are appended after the base ones in the order below; InsertionTimeStart is
        /// written before InsertionTimeEnd, the reverse of their declaration order.
        /// </summary>
        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);
            QueryHelper.BuildNullableElem(ref query, "CriticalEvents", CriticalEvents);
            QueryHelper.BuildElemList(ref query, "EventSourceTypes", EventSourceTypes);
            QueryHelper.BuildElemList(ref query, "HealthEvents", HealthEvents);
            QueryHelper.BuildElem(ref query, "MachineName", MachineName);
            QueryHelper.BuildElem(ref query, "MachineNameSearchMode", MachineNameSearchMode);
            QueryHelper.BuildElemList(ref query, "Severities", Severities);
            QueryHelper.BuildElemList(ref query, "Sources", Sources);
            QueryHelper.BuildNullableElem(ref query, "InsertionTimeStart", InsertionTimeStart);
            QueryHelper.BuildNullableElem(ref query, "InsertionTimeEnd", InsertionTimeEnd);
        }
    }
}
