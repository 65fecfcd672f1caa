using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Manager for the LPR units endpoint; it enrolls LPR units.
    /// </summary>
    public interface ILprUnitManager : IEntityManager
    {
        /// <summary>
        /// Command to enroll an LPR unit. On success triggers an Enrollment request to the LprUnit with the provided information. Returns the Guid of the pending enrollment if the Unit was reached.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="token">A <see cref="CancellationToken" /> to observe while waiting for the task to complete.</param>
        /// <returns>The <see cref="Task" /> object representing the asynchronous operation.</returns>
        /// <remarks>GWA Rest API is 5.8.3099.8479+.</remarks>
        Task<IRestResponse> EnrollLprUnitAsync(IEnrollLprUnit value, CancellationToken? token = null);
    }
}
