/*
 * Entity map object for a device that its base builds from a provider ID, a source map object and
 * an optional entity ID, adding a read-only Behaviors collection of OutputBehavior.
 */
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Workspace.Components.Maps;

using System.Collections.Generic;

namespace Lantedor.Mobile.IntrusionDetection.Maps
{
    internal class DeviceMapObject : EntityMapObject, IDeviceMapObject
    {
        public DeviceMapObject(System.Guid providerId, Lantedor.Sdk.Rest.Client.Client.Interfaces.IMapObject source, System.Guid? entityId)
            : base(providerId, source, entityId)
        {
        }

        #region Properties

        public IEnumerable<OutputBehavior> Behaviors { get; }

        #endregion Properties
    }
}
