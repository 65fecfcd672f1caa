using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Interface for a custom refreshable layer
/// </summary>
public interface ICustomRefreshableLayer : IFieldObject
{
    /// <summary>
    /// Gets or sets the URL of the layer
    /// </summary>
    string Url { get; set; }

    /// <summary>
    /// Gets or sets the refresh rate of the layer
    /// </summary>
    TimeSpan RefreshRate { get; set; }

    /// <summary>
    /// Gets or sets whether the layer is currently refreshing
    /// </summary>
    bool IsLayerRefreshing { get; set; }

    /// <summary>
    /// Gets or sets the time of the last refresh
    /// </summary>
    DateTime LastRefreshTime { get; set; }

    /// <summary>
    /// Gets or sets whether the layer is in design mode
    /// </summary>
    bool IsInDesignMode { get; set; }
}
