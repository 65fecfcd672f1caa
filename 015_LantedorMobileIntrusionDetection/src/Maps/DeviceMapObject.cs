using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Workspace.Components.Maps;

using System.Collections.Generic;

namespace Lantedor.Mobile.IntrusionDetection.Maps
{
    internal class DeviceMapObject : EntityMapObject, IDeviceMapObject
    {
        #region Properties

        /// <summary>
        /// Has only a getter and no initializer here, so it stays null unless set elsewhere.
        /// </summary>
        public IEnumerable<OutputBehavior> Behaviors { get; }

        #endregion Properties
    }
}
