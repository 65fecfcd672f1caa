using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// A time range in UTC. Both Start and End must be UTC for the range to be correct.
/// </summary>
public interface IDateRange : IFieldObject
{
    /// <summary>
    /// Gets or sets the date-time at which the range starts (in UTC).
    /// </summary>
    DateTime Start { get; set; }

    /// <summary>
    /// Gets or sets the date-time at which the range ends (in UTC).
    /// </summary>
    DateTime End { get; set; }
}
