/*
 * Device map object that combines the map layer's entity, source, cluster, property-change and
 * disposal contracts, and adds OutputBehavior values, the type the output widget triggers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.IntrusionDetection.Maps
{
    public interface IDeviceMapObject : IEntityMapObject, ISourceMapObject, IProvidedMapObject, IMapObject, IFieldObject, INotifyPropertyChanged, IDisposable, IClusterableMapObject
    {
        IEnumerable<OutputBehavior> Behaviors { get; }
    }
}
