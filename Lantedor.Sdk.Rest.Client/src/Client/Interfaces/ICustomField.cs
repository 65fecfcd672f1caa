using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Pairs a custom field definition, given by Id and Name, with this entity's value for it.
/// </summary>
public interface ICustomField : IFieldObject
{
    /// <summary>
    /// Custom field id
    /// </summary>
    Guid Id { get; set; }

    /// <summary>
    /// Custom field name
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Custom field value
    /// </summary>
    string Value { get; set; }
}
