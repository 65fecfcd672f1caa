/*
 * Queries the v2/reports/Incidents endpoint and turns its tabular reply into typed incident
 * records. IncidentReport holds the filters: time ranges for creation, modification and the
 * incident itself, plus id, category and text criteria. BuildQuery writes them after the
 * BaseReport parameters. IncidentReportResult reads the column list and the rows from the response
 * body. It builds one nested Incident per row by looking up each value by column name, and
 * GetResults exposes those incidents through the common IReportInstanceResult interface.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class IncidentReport : BaseReport, Interfaces.IIncidentReport
    {
        public int? AlarmInstance { get; set; }

        public DateTime? CreationTimeEnd { get; set; }

        public DateTime? CreationTimeStart { get; set; }

        public string EventType { get; set; }

        public DateTime? IncidentTimeEnd { get; set; }

        public DateTime? IncidentTimeStart { get; set; }

        public DateTime? ModificationTimeEnd { get; set; }

        public DateTime? ModificationTimeStart { get; set; }

        public string Notes { get; set; }

        public string NotesSearchMode { get; set; }

        public string Title { get; set; }

        public int? TopResult { get; set; }

        /// <summary>
        /// Categories, Guids and ReferenceGuids start as empty lists with protected setters, so
        /// callers fill them in place.
        /// </summary>
        public List<string> Categories { get; protected set; } = new();

        public List<Guid> Guids { get; protected set; } = new();

        public List<Guid> ReferenceGuids { get; protected set; } = new();

        public IncidentReport() : base("v2/reports/Incidents")
        {
            SupportStreamedResponse = false;
        }

        /// <summary>
        /// Hides the base QueryAsync with `new`. The client is asked for an IncidentReportResult,
        /// which is returned as IIncidentReportResult.
        /// </summary>
        public new async Task<Interfaces.IIncidentReportResult> QueryAsync(Interfaces.ISecurityCenterClient client, CancellationToken? token = null)
        {
            return await client.QueryAsync<IncidentReportResult>(this, token);
        }

        /// <summary>
        /// The base parameters are written first. Each time range is sent as two separate nullable
        /// bounds, so either end can be left open by leaving that property null.
        /// </summary>
        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);

            Helpers.QueryHelper.BuildElemList(ref query, "Guids", this.Guids);
            Helpers.QueryHelper.BuildNullableElem(ref query, "TopResult", this.TopResult);
            Helpers.QueryHelper.BuildElemList(ref query, "ReferenceGuids", this.ReferenceGuids);
            Helpers.QueryHelper.BuildNullableElem(ref query, "CreationTimeStart", this.CreationTimeStart);
            Helpers.QueryHelper.BuildNullableElem(ref query, "CreationTimeEnd", this.CreationTimeEnd);
            Helpers.QueryHelper.BuildNullableElem(ref query, "ModificationTimeStart", this.ModificationTimeStart);
            Helpers.QueryHelper.BuildNullableElem(ref query, "ModificationTimeEnd", this.ModificationTimeEnd);
            Helpers.QueryHelper.BuildNullableElem(ref query, "IncidentTimeStart", this.IncidentTimeStart);
            Helpers.QueryHelper.BuildNullableElem(ref query, "IncidentTimeEnd", this.IncidentTimeEnd);
            Helpers.QueryHelper.BuildNullableElem(ref query, "AlarmInstance", this.AlarmInstance);
            Helpers.QueryHelper.BuildElem(ref query, "EventType", this.EventType);
            Helpers.QueryHelper.BuildElem(ref query, "Notes", this.Notes);
            Helpers.QueryHelper.BuildElem(ref query, "NotesSearchMode", this.NotesSearchMode);
            Helpers.QueryHelper.BuildElem(ref query, "Title", this.Title);
            Helpers.QueryHelper.BuildElemList(ref query, "Categories", this.Categories);
        }
    }

    /// <summary>
    /// Holds the parsed incident rows for an IncidentReport query. The JObject constructor forwards
    /// the response to ReportResult.
    /// </summary>
    public class IncidentReportResult : ReportResult, Interfaces.IIncidentReportResult
    {
        /// <summary>
        /// Incidents stays null until ParseSpecificResponse runs. A parse assigns a new list, which
        /// replaces anything kept from an earlier parse.
        /// </summary>
        public List<Interfaces.IIncident> Incidents { get; protected set; }

        public IncidentReportResult() { }
        public IncidentReportResult(JObject obj) : base(obj) { }

        /// <summary>
        /// Requires Incidents to be set already; Enumerable.Cast throws on a null source. ToList
        /// returns a new list on each call, so changes to the returned list do not reach Incidents.
        /// </summary>
        public override IList<Interfaces.IReportInstanceResult> GetResults()
        {
            return Incidents.Cast<Interfaces.IReportInstanceResult>().ToList();
        }

        /// <summary>
        /// Values are matched to columns by name, not by position, so the order of columns in the
        /// response does not matter. Each row yields exactly one Incident, added in row order. An
        /// empty row set gives an empty list rather than null. Every field read uses GetSafeValue
        /// with the type of the matching Incident property, for example int for AlarmInstance and
        /// double for Latitude and Longitude.
        /// </summary>
        protected override void ParseSpecificResponse(JObject body)
        {
            var columns = GetColumn(body);
            var rows = GetRows(body);

            Incidents = new List<Interfaces.IIncident>();
            foreach (var row in rows)
            {
                Incident incident = new();
                incident.Guid = GetSafeValue<Guid>("Guid", row, columns);
                incident.IncidentTemplate = GetSafeValue<Guid>("IncidentTemplate", row, columns);
                incident.Data = GetSafeValue<string>("Data", row, columns);
                incident.Note = GetSafeValue<string>("Note", row, columns);
                incident.CreatedBy = GetSafeValue<Guid>("CreatedBy", row, columns);
                incident.ModifiedBy = GetSafeValue<Guid>("ModifiedBy", row, columns);
                incident.GuidReference = GetSafeValue<string>("GuidReference", row, columns);
                incident.CreationTimestamp = GetSafeValue<DateTime>("CreationTimestamp", row, columns);
                incident.ModificationTimestamp = GetSafeValue<DateTime>("ModificationTimestamp", row, columns);
                incident.AlarmInstance = GetSafeValue<int>("AlarmInstance", row, columns);
                incident.EventType = GetSafeValue<string>("EventType", row, columns);
                incident.IncidentTimestamp = GetSafeValue<DateTime>("IncidentTimestamp", row, columns);
                incident.Category = GetSafeValue<string>("Category", row, columns);
                incident.AttachedData = GetSafeValue<string>("AttachedData", row, columns);
                incident.Title = GetSafeValue<string>("Title", row, columns);
                incident.Latitude = GetSafeValue<double>("Latitude", row, columns);
                incident.Longitude = GetSafeValue<double>("Longitude", row, columns);

                Incidents.Add(incident);
            }
        }

        /// <summary>
        /// A single incident row. Each property is filled from the response column of the same
        /// name.
        /// </summary>
        public class Incident : ReportInstanceResult, Interfaces.IIncident
        {
            public Guid Guid { get; set; }
            public Guid IncidentTemplate { get; set; }
            public string Data { get; set; }
            public string Note { get; set; }
            public Guid CreatedBy { get; set; }
            public Guid ModifiedBy { get; set; }
            public string GuidReference { get; set; }
            public DateTime CreationTimestamp { get; set; }
            public DateTime ModificationTimestamp { get; set; }
            public int AlarmInstance { get; set; }
            public string EventType { get; set; }
            public DateTime IncidentTimestamp { get; set; }
            public string Category { get; set; }
            public string AttachedData { get; set; }
            public string Title { get; set; }
            public double Latitude { get; set; }
            public double Longitude { get; set; }
        }
    }
}
