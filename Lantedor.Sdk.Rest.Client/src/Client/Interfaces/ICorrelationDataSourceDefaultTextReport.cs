/*
 * Correlation query built on a default text string, with an optional data type, center point,
 * radius, reference time in UTC and time window.
 */
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICorrelationDataSourceDefaultTextReport : ICorrelationQueryBaseReport, IBaseReport
    {
        ICoordinate CenterPoint { get; set; }
        System.Guid? DataType { get; set; }
        string DefaultText { get; set; }
        double? Radius { get; set; }
        System.DateTime? ReferenceTimeUtc { get; set; }
        System.TimeSpan? TimeWindow { get; set; }
    }
}
