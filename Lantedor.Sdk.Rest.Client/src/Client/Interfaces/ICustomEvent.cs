using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Interface for a custom event
/// </summary>
public interface ICustomEvent : IFieldObject
{
    /// <summary>
    /// Gets or sets the custom event ID
    /// </summary>
    int Id { get; set; }

    /// <summary>
    /// Gets or sets the custom event name
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Gets or sets the custom event role
    /// </summary>
    Guid Role { get; set; }

    /// <summary>
    /// Gets or sets the custom event role subtype
    /// </summary>
    Guid RoleSubType { get; set; }

    /// <summary>
    /// Gets or sets the custom event supported entity type
    /// </summary>
    string SupportedEntityType { get; set; }
}
