using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// A datum as it comes back in a report row. Its Location object is flattened into Latitude and
/// Longitude.
/// </summary>
public interface IDatumResult : IReportInstanceResult
{
    /// <summary>
    /// Gets the data item's unique identifier within the scope of the type
    /// </summary>
    public string SourceId { get; set; }

    /// <summary>
    /// Gets the data source's GUID
    /// </summary>
    public Guid DataType { get; set; }

    /// <summary>
    /// Gets the source's role as it relates to the datum's value
    /// </summary>
    public Guid SourceRole { get; set; }

    /// <summary>
    /// Gets the timestamp for which the data source's datum should be interpreted as true
    /// </summary>
    public DateTime TimestampUtc { get; set; }

    /// <summary>
    /// Gets the latitude of the datum's location (NaN if no location)
    /// </summary>
    public double Latitude { get; set; }

    /// <summary>
    /// Gets the longitude of the datum's location (NaN if no location)
    /// </summary>
    public double Longitude { get; set; }

    /// <summary>
    /// Gets a JSON serialized dictionary of the arbitrary key-value associations for the datum
    /// </summary>
    public string AdditionalParameters { get; set; }
}
