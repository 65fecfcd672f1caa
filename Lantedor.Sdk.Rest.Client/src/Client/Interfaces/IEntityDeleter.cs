/*
 * Declares deletion by one Guid, by a sequence of entities or by a sequence of Guids, each
 * answering with an IRestResponse.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IEntityDeleter : ITransactionable, ISecurityCenterService, IRestService
    {
        Task<IRestResponse> DeleteAsync(Guid id);
        Task<IRestResponse> DeleteAsync(IEnumerable<IEntity> entities);
        Task<IRestResponse> DeleteAsync(IEnumerable<Guid> ids);
    }
}
