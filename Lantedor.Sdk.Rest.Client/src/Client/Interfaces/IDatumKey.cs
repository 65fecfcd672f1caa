using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Represents a DatumKey
/// </summary>
public interface IDatumKey : IFieldObject
{
    /// <summary>
    /// Gets the data item's unique identifier within the scope of the type
    /// </summary>
    public string SourceId { get; set; }

    /// <summary>
    /// Gets the source's role as it relates to the datum's value
    /// </summary>
    public Guid SourceRole { get; set; }

    /// <summary>
    /// Gets the data source's GUID
    /// </summary>
    public Guid DataType { get; set; }
}
