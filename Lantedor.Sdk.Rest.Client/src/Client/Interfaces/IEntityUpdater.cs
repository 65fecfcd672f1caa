/*
 * Declares creation and update of entities. Creation returns new Guids or a typed entity, and
 * updates return an IRestResponse.
 */
using Newtonsoft.Json.Linq;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IEntityUpdater : ITransactionable, ISecurityCenterService, IRestService
    {
        Task<T> CreateAsync<T>() where T : class, IEntity;
        Task<System.Guid> CreateAsync(IEntity entity);
        Task<List<System.Guid>> CreateAsync(IEnumerable<IEntity> entities);
        Task<IRestResponse> UpdateAsync(IEntity entity);
        Task<IRestResponse> UpdateAsync(IRestObject obj);
        Task<IRestResponse> UpdateAsync(IEnumerable<IEntity> entities);
        Task<IRestResponse> UpdateAsync(IEnumerable<IRestObject> entities);
        /// <summary>
        /// Unlike the Async members, both builders are synchronous and return T directly, and
        /// CreateEntityModel takes an optional JObject configuration.
        /// </summary>
        T CreateLocalEntity<T>(System.Guid id) where T : class, IEntity;
        T CreateEntityModel<T>(JObject config = null) where T : class, IEntity;
    }
}
