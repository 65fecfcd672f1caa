using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Interface for a custom entity type descriptor
/// </summary>
public interface ICustomEntityTypeDescriptor : IFieldObject
{
    /// <summary>
    /// Gets or sets the current descriptor Guid id
    /// </summary>
    Guid Id { get; set; }

    /// <summary>
    /// Gets or sets the current descriptor Guid icon
    /// </summary>
    Guid Icon { get; set; }

    /// <summary>
    /// Gets or sets the current descriptor Guid small icon
    /// </summary>
    Guid SmallIcon { get; set; }

    /// <summary>
    /// Gets or sets the descriptor name
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Gets or sets the descriptor version
    /// </summary>
    string Version { get; set; }

    /// <summary>
    /// Gets or sets the descriptor supported events
    /// </summary>
    IList<string> SupportedEvents { get; set; }

    /// <summary>
    /// Gets or sets the IDs (int) of supported custom events
    /// </summary>
    IList<int> SupportedCustomEvents { get; set; }

    /// <summary>
    /// Gets or sets the entities type supported as children
    /// </summary>
    IList<string> ChildEntityTypesSupported { get; set; }

    /// <summary>
    /// Gets or sets the custom entities type (Guid) supported as children
    /// </summary>
    IList<Guid> ChildCustomEntityTypesSupported { get; set; }

    /// <summary>
    /// Gets or sets the descriptor capabilities
    /// </summary>
    IList<string> Capabilities { get; set; }

    /// <summary>
    /// Gets or sets the descriptor access privileges
    /// </summary>
    ICustomEntityTypeAccessPrivilege AccessPrivileges { get; set; }

    /// <summary>
    /// Generic properties or the descriptor
    /// </summary>
    IFieldObject Properties { get; set; }

    /// <summary>
    /// Gets or sets if the descriptor is a single instance
    /// </summary>
    bool SingleInstance { get; set; }

    /// <summary>
    /// Gets or sets the descriptor icon image (encoded base 64)
    /// </summary>
    string IconImage { get; set; }

    /// <summary>
    /// Gets or sets the descriptor icon small image (encoded base 64)
    /// </summary>
    string SmallIconImage { get; set; }
}
