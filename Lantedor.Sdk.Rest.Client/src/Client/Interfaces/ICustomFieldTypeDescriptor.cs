using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Interface for a custom field type descriptor
/// </summary>
public interface ICustomFieldTypeDescriptor : IFieldObject
{
    /// <summary>
    /// Gets or sets the custom field type id
    /// </summary>
    int? Id { get; set; }

    /// <summary>
    /// Gets or sets the custom field type name
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Gets or sets the custom field type description
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// Gets or sets the custom field type data type
    /// </summary>
    string DataType { get; set; }

    /// <summary>
    /// Gets or sets the custom field type values
    /// </summary>
    IList<string> Values { get; set; }
}
