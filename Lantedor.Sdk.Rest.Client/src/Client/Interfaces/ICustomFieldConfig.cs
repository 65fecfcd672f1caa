using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Configuration of one custom field. It defines the field for the EntityType it names.
/// </summary>
public interface ICustomFieldConfig : IFieldObject
{
    /// <summary>
    /// Gets the entity type
    /// </summary>
    public string EntityType { get; set; }

    /// <summary>
    /// Gets or sets the name of the property
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the value of the property
    /// </summary>
    public string DefaultValue { get; set; }

    /// <summary>
    /// Gets or sets the group name of the property
    /// </summary>
    public string GroupName { get; set; }

    /// <summary>
    /// Gets or sets the group priority of the property
    /// </summary>
    public int GroupPriority { get; set; }

    /// <summary>
    /// Gets the generated name of the property
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Gets or sets whether the user must specify a value in the Config tool
    /// </summary>
    public bool Mandatory { get; set; }

    /// <summary>
    /// Gets or sets whether a unique value must be specified in the Config tool
    /// </summary>
    public bool Unique { get; set; }

    /// <summary>
    /// Gets or sets whether the field shows up in Synergis reports
    /// </summary>
    public bool ShowInReports { get; set; }

    /// <summary>
    /// Gets or sets the field value type
    /// </summary>
    public string ValueType { get; set; }

    /// <summary>
    /// Gets or sets the field custom owner id
    /// </summary>
    public Guid Owner { get; set; }

    /// <summary>
    /// Gets or sets whether the field is read only
    /// </summary>
    public bool IsReadOnly { get; set; }

    /// <summary>
    /// Gets or sets the custom field data types
    /// </summary>
    public int CustomDataTypes { get; set; }
}
