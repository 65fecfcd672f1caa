/*
 * Fetches attached entities asynchronously as Device records wrapped in a Result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Sipelia.Data.Domain;

namespace Lantedor.Mobile.Sipelia.Services.API.Interfaces
{
    public interface IAttachedEntitiesApiService
    {
        Task<Result<IEnumerable<Device>>> GetAttachedEntitiesAsync();
    }
}
