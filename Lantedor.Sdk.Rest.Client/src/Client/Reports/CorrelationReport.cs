/*
 * Describes a correlation search sent to the v2/reports/Correlation route with streamed responses
 * on; QueryAsync returns the reply as a CorrelatedDatumReportResult. The collections start empty
 * and can't be replaced from outside, so callers fill them, and BuildQuery appends their
 * parameters after those of the base report.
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
    public class CorrelationReport : CorrelationDataSourceReport, ICorrelationReport
    {
        public bool? DefaultSearch { get; set; }

        public List<Guid> DataTypes { get; protected set; } = new List<Guid>();

        public Dictionary<Guid, int> MaxResultsPerDataType { get; protected set; } = new Dictionary<Guid, int>();

        public List<string> RequiredExpansionTypes { get; protected set; } = new List<string>();

        public CorrelationReport() : base("v2/reports/Correlation")
        {
            SupportStreamedResponse = true;
        }

        public async Task<ICorrelatedDatumReportResult> QueryAsync(ISecurityCenterClient client,
            CancellationToken? token = null)

        {
            return await client.QueryAsync<CorrelatedDatumReportResult>(this, token);
        }

        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);
            // MaxResultsPerDataType maps a data type id to its row limit and is written as a
            // dictionary element, ahead of DataTypes, DefaultSearch and RequiredExpansionTypes in
            // that order.
            QueryHelper.BuildElemDictionary(ref query, "MaxResultsPerDataType", MaxResultsPerDataType);
            QueryHelper.BuildElemList(ref query, "DataTypes", DataTypes);
            QueryHelper.BuildNullableElem(ref query, "DefaultSearch", DefaultSearch);
            QueryHelper.BuildElemList(ref query, "RequiredExpansionTypes", RequiredExpansionTypes);
        }
    }
}
