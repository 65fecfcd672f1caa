using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Contains the result of several chained requests performed in a transaction
    /// </summary>
    public interface IRestTransactionResponse : IRestResponse
    {
        /// <summary>
        ///  List of <see cref="TransactionResult"/> obtained from the server for each transaction done
        /// </summary>
        List<ITransactionResult> TransactionResult { get; }
    }
}
