using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Interface for custom specific map configuration
/// </summary>
public interface ICustomSpecificMapConfiguration : IFieldObject
{
    /// <summary>
    /// Gets or sets the specific configuration ID of the map
    /// </summary>
    Guid Id { get; set; }

    /// <summary>
    /// Gets or sets the list of layers of the map
    /// </summary>
    IList<ICustomMapLayer> Layers { get; set; }
}
