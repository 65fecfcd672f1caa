/*
 * Correlation query with aggregation type, field and group settings plus custom variants, extra
 * search parameters and data types in get-only lists, and a center point.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICorrelationAggregateReport : ICorrelationQueryBaseReport, IBaseReport
    {
        List<ICorrelationSearchParameter> AdditionalParameters { get; }
        string AggregationFieldType { get; set; }
        string AggregationGroup { get; set; }
        string AggregationType { get; set; }
        ICoordinate CenterPoint { get; set; }
        string CustomAggregationField { get; set; }
        string CustomAggregationGroup { get; set; }
        List<System.Guid> DataTypes { get; }
        /// <summary>
        /// Radius, ReferenceTimeUtc and TimeWindow are nullable and may stay unset.
        /// </summary>
        double? Radius { get; set; }
        System.DateTime? ReferenceTimeUtc { get; set; }
        System.TimeSpan? TimeWindow { get; set; }
    }
}
