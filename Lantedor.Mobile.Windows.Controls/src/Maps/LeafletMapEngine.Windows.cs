using System;
using System.Collections.Generic;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Windows.Controls.Maps;

/// <summary>
/// This class is the implementation of the Leaflet engine ONLY for windows. all map feature available on windows are in progress.
/// </summary>
[FeatureAvailability("{0FDDDD2F-B503-4F65-A561-FEE49DDCB0DB}")]
public class LeafletMapEngine : IMapEngineImplementation
{
    #region Implementation of IMapEngineImplementation
    
    /// <summary>
    /// The method checks what is the supported provider of the engine.
    /// </summary>
    /// <returns>The supported providers (Actually only the image provider is implemented for windows)</returns>
    private List<Guid> _supportedProvider => new List<Guid> { MapProviders.Image };
    
    /// <summary>
    /// Whether or not the engine is the default engine
    /// </summary>
    public bool IsDefaultMapEngine => false;
    
    /// <summary>
    /// This method is used to check if the provider is supported by the engine.
    /// </summary>
    /// <param name="providerId"></param>
    /// <returns></returns>
    public bool IsSupported(Guid providerId)
    {
        // The list is rebuilt on every call because the property has a getter body, so Contains
        // scans a fresh one-element list; any provider other than the image provider, including
        // Guid.Empty, returns false.
        return _supportedProvider.Contains(providerId);
    }
    #endregion
}
