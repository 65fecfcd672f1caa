using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Role rest operations handler interface
    /// </summary>
    public interface IRoleManager : IEntityManager
    {
        /// <summary>
        /// Run a custom API request on a role
        /// </summary>
        /// <param name="value"><see cref="IExecuteRequest"/></param>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<IRestResponse> ExecuteApiRequestAsync(IExecuteRequest value, System.Threading.CancellationToken? token = null);
    }
}
