using Lantedor.Sdk.Rest.Client.Helpers;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Interface for a custom visible layer
/// </summary>
public interface ICustomVisibleLayer : IFieldObject
{
    /// <summary>
    /// Gets or sets the layer id
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Gets or sets the visibility of a layer
    /// </summary>
    public bool IsVisible { get; set; }

    /// <summary>
    /// Gets or sets the list of child visible layers
    /// </summary>
    public IList<ICustomVisibleLayer> SubLayers { get; set; }
}
