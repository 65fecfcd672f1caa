/*
 * Describes a query for the v2/reports/HitById endpoint. Callers set the hit id, the image options
 * and the source ids, then call QueryAsync, which passes the report to the client. The client
 * calls BuildQuery to write these filters after the ones BaseReport writes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class HitByIdReport : BaseReport, Interfaces.IHitByIdReport
    {
        public Guid? HitId { get; set; }
        public string RetrieveImagesOptions { get; set; }
        public List<Guid> Sources { get; protected set; } = new();

        public HitByIdReport() : base("v2/reports/HitById")
        {
            SupportStreamedResponse = false;
        }

        /// <summary>
        /// Because this uses `new` rather than override, the typed LprHitReportResult overload runs
        /// only when called through a HitByIdReport reference. A call through a base-typed
        /// reference reaches the base QueryAsync instead.
        /// </summary>
        public new async Task<Interfaces.ILprHitReportResult> QueryAsync(Interfaces.ISecurityCenterClient client, CancellationToken? token = null)
        {
            return await client.QueryAsync<LprHitReportResult>(this, token);
        }

        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);

            Helpers.QueryHelper.BuildNullableElem(ref query, "HitId", this.HitId);
            Helpers.QueryHelper.BuildElem(ref query, "RetrieveImagesOptions", this.RetrieveImagesOptions);
            Helpers.QueryHelper.BuildElemList(ref query, "Sources", this.Sources);
        }
    }
}
