/*
 * Declares a start-to-end time range that can be ordered, printed in short or detailed form, and
 * merged with another range.
 */
using System;

namespace Lantedor.Media.Gateway.Client.Interfaces
{
    /// <summary>
    /// Base interface for DateTime range
    /// </summary>
    public partial interface IDateTimeRange : IComparable<IDateTimeRange>
    {
        DateTime StartTime { get; set; }
        DateTime EndTime { get; set; }

        string ToString(bool detailed, bool toLocalTime = false);
        IDateTimeRange Union(IDateTimeRange newrange);
    }
}
