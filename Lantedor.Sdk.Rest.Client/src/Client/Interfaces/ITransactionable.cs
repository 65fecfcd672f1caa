/*
 * Implementers produce a Transaction through CreateTransaction.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ITransactionable
    {
        Transaction CreateTransaction();
    }
}
