/*
 * Async query for contextual tile plugin map objects on a map, with a minimize flag, optional
 * cancellation and a Guid filter that defaults to null.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;

namespace Lantedor.Mobile.Sipelia.Maps
{
    public interface IContextualTilePluginMapObjectProvider
    {
        Task<IEnumerable<IMapObject>> GetContextualTilePluginMapObjectsAsync(Guid contextId, Guid mapId, bool minimize, CancellationToken token = default, List<Guid> filter = null);
    }
}
