using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Represents a Datum
/// </summary>
public interface IDatum : IFieldObject
{
    /// <summary>
    /// Gets or sets the data source's unique identifier
    /// </summary>
    public Guid DataType { get; set; }

    /// <summary>
    /// Gets or sets the data item's unique identifier within the scope of the data type
    /// </summary>
    public string SourceId { get; set; }

    /// <summary>
    /// Gets or sets the source's role as it relates to the datum's value
    /// </summary>
    public Guid SourceRole { get; set; }

    /// <summary>
    /// Gets or sets the timestamp for which the data item should be interpreted as true
    /// </summary>
    public DateTime TimestampUtc { get; set; }

    /// <summary>
    /// Gets or sets optional values that correlate with a data type
    /// </summary>
    public IDictionary<string, string> AdditionalParameters { get; set; }

    /// <summary>
    /// Gets or sets the data source's location
    /// </summary>
    public ICoordinate Location { get; set; }

    /// <summary>
    /// The Datum Key representing a unique point in time. This is used in the DatumState store.
    /// </summary>
    public IDatumKey DatumKeyValue { get; set; }
}
