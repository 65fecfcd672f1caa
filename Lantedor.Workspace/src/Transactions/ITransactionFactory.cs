using Lantedor.Sdk.Rest.Client.Client;

namespace Lantedor.Workspace.Transactions;

/// <summary>
/// Creates transactions that send several Security Center requests at once.
/// </summary>
public interface ITransactionFactory
{
    /// <summary>
    /// Creates a transaction on the signed-in Security Center client.
    /// </summary>
    Transaction CreateTransaction();
}
