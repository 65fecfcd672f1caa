/*
 * Exposes a read-only diagnostic manager from any type that implements it.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

public interface IDiagnosticService
{
    public IDiagnosticManager DiagnosticManager { get; }
}
