/*
 * Data source report widened to several data types, with a per-type result cap, an optional
 * default search flag and a list of required expansion type names.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICorrelationReport : ICorrelationDataSourceReport, ICorrelationQueryBaseReport, IBaseReport
    {
        List<System.Guid> DataTypes { get; }
        bool? DefaultSearch { get; set; }
        System.Collections.Generic.Dictionary<System.Guid, int> MaxResultsPerDataType { get; }
        List<string> RequiredExpansionTypes { get; }
    }
}
