/*
 * Entity manager contract for sending actions, displaying entities, adding, setting or deleting
 * incidents, and throwing custom events. Every method accepts an optional CancellationToken? that
 * defaults to null.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public interface ISystemConfigurationManager : IEntityManager
    {
        Task<IRestResponse> SendActionAsync(ISendActionBase value, CancellationToken? token = null);

        Task<IRestResponse> DisplayEntityAsync(IDisplayEntity value, CancellationToken? token = null);

        /// <summary>
        /// Unlike its siblings, this returns a Guid rather than an IRestResponse.
        /// </summary>
        Task<Guid> AddIncidentAsync(IIncidentData value, CancellationToken? token = null);

        Task<IRestResponse> SetIncidentAsync(IIncidentData value, CancellationToken? token = null);

        Task<IRestResponse> DeleteIncidentAsync(Guid guid, CancellationToken? token = null);

        /// <summary>
        /// Takes an integer event id, a message and the Guid of the source entity.
        /// </summary>
        Task<IRestResponse> ThrowCustomEventAsync(int id, string message, Guid entitySourceId, CancellationToken? token = null);
    }
}
