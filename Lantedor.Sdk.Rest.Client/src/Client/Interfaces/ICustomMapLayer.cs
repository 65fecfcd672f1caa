using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Interface for a custom map layer
/// </summary>
public interface ICustomMapLayer : IFieldObject
{
    /// <summary>
    /// Gets or sets the custom refreshable layer
    /// </summary>
    ICustomRefreshableLayer RefreshableLayer { get; set; }

    /// <summary>
    /// Gets or sets whether the map layer is in design mode
    /// </summary>
    public bool IsInDesignMode { get; set; }
    
    /// <summary>
    /// Gets or sets the refresh rate of the layer in the form "dd.hh:mm:ss"
    /// </summary>
    public string RefreshRate { get; set; }
    
    /// <summary>
    /// Gets or sets the refresh rate in a read friendly format
    /// </summary>
    public TimeSpan RefreshRateTs { get; set; }
    
    /// <summary>
    /// Gets or sets whether the layer is currently refreshing
    /// </summary>
    public bool IsRefreshingLayer { get; set; }

    /// <summary>
    /// Gets or sets the URL of the map layer
    /// </summary>
    public string Url { get; set; }
    
    /// <summary>
    /// Gets or sets the index of the layer in the layers order
    /// </summary>
    public int ZIndex { get; set; }
    
    /// <summary>
    /// Gets or sets whether a part of the layer is checked
    /// </summary>
    public bool IsPartialChecked { get; set; }

    /// <summary>
    /// Gets or sets the opacity of the layer
    /// </summary>
    public int Opacity { get; set; }

    /// <summary>
    /// Gets or sets the list of child layers
    /// </summary>
    public IList<ICustomVisibleLayer> SubLayers { get; set; }
    
    /// <summary>
    /// Gets or sets the ID of the parent layer
    /// </summary>
    public string ParentLayerId { get; set; }
    
    /// <summary>
    /// Gets or sets whether the parent layer is currently displayed
    /// </summary>
    public bool IsDisplayed { get; set; }

    /// <summary>
    /// Gets or sets the layer id
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Gets or sets the layer's title
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// Gets or sets the token of the map layer
    /// </summary>
    public string Token { get; set; }
}
