using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Transactions;

/// <summary>
/// Creates the transactions on the Security Center client.
/// </summary>
public sealed class TransactionFactory : ITransactionFactory
{
    private readonly IWorkspaceSecurityCenterClient _client;

    /// <summary>
    /// Initializes a new instance of the <see cref="TransactionFactory"/> class.
    /// </summary>
    public TransactionFactory(IWorkspaceSecurityCenterClient client)
    {
        _client = client;
    }

    /// <inheritdoc />
    public Transaction CreateTransaction() => ((ITransactionable)_client).CreateTransaction();
}
