using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;
/// <summary>
/// Report that allows searching and filtering datums that match a given text using default search algorithm.
/// </summary>
public class CorrelationDefaultTextReport : CorrelationDataSourceDefaultTextReport, ICorrelationDefaultTextReport
{
    /// <summary>
    /// The data types of the datum
    /// </summary>
    public List<Guid> DataTypes { get; protected set; } = new();

    /// <summary>
    /// Max # of results to return for each Source Role and Data Type.
    /// </summary>
    public Dictionary<Guid, int> MaxResultsPerDataType { get; protected set; } = new();

    /// <summary>
    /// Text search across several data types, with a result cap per type; responses may arrive
    /// streamed.
    /// </summary>
    public CorrelationDefaultTextReport()
        : base("v2/reports/CorrelationDefaultText")
    {
        SupportStreamedResponse = true;
    }

    public async Task<ICorrelatedDatumReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null)
    {
        return await client.QueryAsync<CorrelatedDatumReportResult>(this, token);
    }

    internal override void BuildQuery(ref StringBuilder query)
    {
        base.BuildQuery(ref query);
        // Dictionary entries map a data type Guid to its maximum count, for example a type mapped
        // to 50 returns at most 50 results for that type.
        QueryHelper.BuildElemDictionary(ref query, nameof(MaxResultsPerDataType), MaxResultsPerDataType);
        QueryHelper.BuildElemList(ref query, nameof(DataTypes), DataTypes);
    }
}
