/*
 * Describes a filtered query for the v2/reports/Hits endpoint, with streamed responses turned on.
 * Callers fill nullable flags and add ids, plates and other criteria to the pre-created lists.
 * QueryAsync passes the report to the client, which parses the reply as LprHitReportResult, the
 * same result type used by HitByIdReport. BuildQuery writes every filter into the shared builder
 * after the parameters from BaseReport.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class HitReport : BaseReport, Interfaces.IHitReport
    {
        public bool? IsPostMatched { get; set; }
        public bool? IsProtected { get; set; }
        public bool? OrderResultByTimestampAscending { get; set; }
        public bool? PartialMatchPlates { get; set; }
        public string RetrieveImagesOptions { get; set; }

        /// <summary>
        /// The filter lists start empty and have protected setters, so callers add items to them
        /// rather than replace them. From outside a derived class they cannot be set to null.
        /// </summary>
        public List<Guid> HitRules { get; protected set; } = new();
        public List<string> HitTypes { get; protected set; } = new();
        public List<string> HitUserActions { get; protected set; } = new();
        public List<IFieldObject> MetaFields { get; protected set; } = new();
        public List<string> Plates { get; protected set; } = new();
        public List<Guid> ReadIds { get; protected set; } = new();
        public List<string> RejectReasons { get; protected set; } = new();
        public List<Guid> Sources { get; protected set; } = new();
        public List<Guid> Units { get; protected set; } = new();
        public List<Guid> Usergroups { get; protected set; } = new();
        public List<Guid> Users { get; protected set; } = new();

        public HitReport() : base("v2/reports/Hits")
        {
            SupportStreamedResponse = true;
        }

        /// <summary>
        /// Hides the inherited QueryAsync with `new`. The typed result comes back only when the
        /// static type is HitReport or IHitReport.
        /// </summary>
        public new async Task<Interfaces.ILprHitReportResult> QueryAsync(Interfaces.ISecurityCenterClient client, CancellationToken? token = null)
        {
            return await client.QueryAsync<LprHitReportResult>(this, token);
        }

        /// <summary>
        /// The base parameters go into the builder first, then each filter in the order listed
        /// here. MetaFields is the only filter written with the field-object helper, because its
        /// items are IFieldObject rather than ids or strings.
        /// </summary>
        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);

            Helpers.QueryHelper.BuildElemList(ref query, "HitRules", HitRules);
            Helpers.QueryHelper.BuildNullableElem(ref query, "IsProtected", IsProtected);
            Helpers.QueryHelper.BuildNullableElem(ref query, "IsPostMatched", IsPostMatched);
            Helpers.QueryHelper.BuildNullableElem(ref query, "OrderResultByTimestampAscending", OrderResultByTimestampAscending);
            Helpers.QueryHelper.BuildNullableElem(ref query, "PartialMatchPlates", PartialMatchPlates);
            Helpers.QueryHelper.BuildElemList(ref query, "Plates", Plates);
            Helpers.QueryHelper.BuildElem(ref query, "RetrieveImagesOptions", RetrieveImagesOptions);
            Helpers.QueryHelper.BuildElemList(ref query, "Units", Units);
            Helpers.QueryHelper.BuildElemList(ref query, "Sources", Sources);
            Helpers.QueryHelper.BuildElemList(ref query, "ReadIds", ReadIds);
            Helpers.QueryHelper.BuildElemList(ref query, "Users", Users);
            Helpers.QueryHelper.BuildElemList(ref query, "Usergroups", Usergroups);
            Helpers.QueryHelper.BuildElemList(ref query, "HitTypes", HitTypes);
            Helpers.QueryHelper.BuildElemList(ref query, "HitUserActions", HitUserActions);
            Helpers.QueryHelper.BuildElemList(ref query, "RejectReasons", RejectReasons);
            Helpers.QueryHelper.BuildFieldObjectList(ref query, "MetaFields", MetaFields);
        }
    }
}
