/*
 * Describes a custom report request on the v2/reports/CustomReport route with streamed responses
 * on. The caller sets the report id, the filter text and the collections, and QueryAsync returns
 * the reply as a CustomReportResult.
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
    public class CustomReport : BaseReport, ICustomReport
    {
        public Guid? CustomReportId { get; set; }

        public string FilterData { get; set; }

        /// <summary>
        /// The collections are created empty and have protected setters, so callers add to them
        /// rather than assign new ones.
        /// </summary>
        public List<Guid> Entities { get; protected set; } = new List<Guid>();

        public List<string> EntityTypes { get; protected set; } = new List<string>();

        public List<string> EventTypes { get; protected set; } = new List<string>();

        public Dictionary<string, string> ExtraProperties { get; protected set; } = new Dictionary<string, string>();

        public CustomReport() : base("v2/reports/CustomReport")
        {
            SupportStreamedResponse = true;
        }

        public async Task<ICustomReportResult> QueryAsync(ISecurityCenterClient client,
            CancellationToken? token = null)

        {
            return await client.QueryAsync<CustomReportResult>(this, token);
        }

        /// <summary>
        /// Base parameters come first. CustomReportId goes through the nullable builder and
        /// FilterData through the plain one, then the three lists, then the ExtraProperties
        /// name/value pairs.
        /// </summary>
        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);
            QueryHelper.BuildNullableElem(ref query, "CustomReportId", CustomReportId);
            QueryHelper.BuildElem(ref query, "FilterData", FilterData);
            QueryHelper.BuildElemList(ref query, "Entities", Entities);
            QueryHelper.BuildElemList(ref query, "EntityTypes", EntityTypes);
            QueryHelper.BuildElemList(ref query, "EventTypes", EventTypes);
            QueryHelper.BuildElemDictionary(ref query, "ExtraProperties", ExtraProperties);
        }
    }
}
