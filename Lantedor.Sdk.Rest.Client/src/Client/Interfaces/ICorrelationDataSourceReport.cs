/*
 * Correlation query against one optional data type, with extra search parameters in a get-only
 * list and optional center point, radius, UTC reference time and time window.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICorrelationDataSourceReport : ICorrelationQueryBaseReport, IBaseReport
    {
        List<ICorrelationSearchParameter> AdditionalParameters { get; }
        ICoordinate CenterPoint { get; set; }
        System.Guid? DataType { get; set; }
        double? Radius { get; set; }
        System.DateTime? ReferenceTimeUtc { get; set; }
        System.TimeSpan? TimeWindow { get; set; }
    }
}
