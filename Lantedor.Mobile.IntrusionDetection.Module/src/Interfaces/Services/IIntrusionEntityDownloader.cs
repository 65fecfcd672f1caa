/*
 * Asynchronous contract for fetching entities by id, either as a batch from a sequence of ids or
 * as a single entity.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.IntrusionDetection.Interfaces.Services
{
    public interface IIntrusionEntityDownloader
    {
        Task<IEnumerable<IEntity>> GetEntitiesAsync(IEnumerable<Guid> entityIds);

        Task<IEntity> GetEntityAsync(Guid entityId);
    }
}
