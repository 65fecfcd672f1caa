using System;
using System.Collections.Generic;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Windows.Controls.Maps;

/// <summary>
/// This class define the native map engine. This class is used for all engine that can manage KnowMapObject <see cref="IKnownMapObject"/>.
/// It defines what are all the map providers supported by this engine.
/// </summary>
public class NativeMapEngine : IMapEngineImplementation
{
    #region Implementation of IMapEngineImplementation
    
    /// <summary>
    /// The method checks what is the supported provider of the engine.
    /// </summary>
    /// <returns>The supported providers</returns>
    private List<Guid> _supportedProvider => new()
    {
        MapProviders.Google,
        MapProviders.GoogleTerrain,
        MapProviders.Bing,
        MapProviders.BingSatellite,
        MapProviders.BingHybrid,
        MapProviders.ArcGIS,
        MapProviders.BeNomad,
        MapProviders.GoogleSatellite
    };

    /// <summary>
    /// Whether or not the engine is the default engine
    /// </summary>
    public bool IsDefaultMapEngine => true;

    /// <summary>
    /// This method is used to check if the provider is supported by the engine.
    /// </summary>
    /// <param name="providerId"></param>
    /// <returns></returns>
    public bool IsSupported(Guid providerId)
    {
        // The list is built again on each call; only providers listed above are handled, and this
        // engine is the default when none of the other engines claim a provider.
        return _supportedProvider.Contains(providerId);
    }
    #endregion
}
