/*
 * Adds intrusion unit enrollment to entity management. The call takes the unit's enrollment
 * details and may yield a null response.
 */
using System;
using Newtonsoft.Json.Linq;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IIntrusionUnitManager : IEntityManager
    {
        Task<IRestResponse?> EnrollIntrusionUnitAsync(IEnrollIntrusionUnit value, CancellationToken? token = null);
    }
}
