using Newtonsoft.Json.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Object used to generate and execute multiple requests in a single <see cref="TransactionRequest"/> using <see cref="TransactionVerb"/>
    /// </summary>
    public interface IRestTransaction
    {
        /// <summary>
        /// Returns the number of transaction operation in the Transaction list
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Add a transaction operation to the list of operations to perform
        /// </summary>
        /// <param name="uri">Request uri</param>
        /// <param name="verb">HTTP method verb used - <see cref="TransactionVerb"/></param>
        /// <param name="body">Json body containing data expressed in Json format (<seealso cref="JObject"/> or <seealso cref="JArray"/>)</param>
        /// <param name="context">Operation context</param>
        /// <returns></returns>
        int AddTransactionOperation(string uri, string verb, JContainer body, object context = null);

        /// <summary>
        /// Execute the list of transactions, return a TransactionResponse containing the result of the multiple actions performed
        /// </summary>
        /// <param name="token">Optional; cancellation token</param>
        /// <returns></returns>
        Task<IRestTransactionResponse> ExecuteTransactionAsync(CancellationToken? token = null);

        /// <summary>
        /// Returns a String that represents the current Object.
        /// </summary>
        /// <returns></returns>
        string ToString();
    }
}
