/*
 * Default text report over several data types, with a result cap per data type keyed by its Guid.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICorrelationDefaultTextReport : ICorrelationDataSourceDefaultTextReport, ICorrelationQueryBaseReport, IBaseReport
    {
        List<System.Guid> DataTypes { get; }
        System.Collections.Generic.Dictionary<System.Guid, int> MaxResultsPerDataType { get; }
    }
}
