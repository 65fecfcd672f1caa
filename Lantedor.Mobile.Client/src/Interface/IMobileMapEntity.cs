using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interface
{
    /// <summary>
    /// A map whose objects are read from the mobile server.
    /// </summary>
    public interface IMobileMapEntity : IMapEntity
    {
        /// <summary>
        /// Gets the map objects, all of them when no filter is given.
        /// </summary>
        Task<ReadOnlyCollection<IMobileMapObject>> GetMapObjectsAsync(bool minimize, List<Guid> mapObjectFilter = null);

        /// <summary>
        /// Gets the objects of the users currently logged on, of the given entity types.
        /// </summary>
        Task<ReadOnlyCollection<IMobileMapObject>> GetDynamicMapObjectsAsync(List<string> entityTypes = null);
    }
}
