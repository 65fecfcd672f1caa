/*
 * Credential manager with async calls that create a credential from a manual entry and return its
 * Guid, decode credential XML, and fetch undecoded Wiegand info; each takes an optional
 * cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

public interface ICredentialManager : IEntityManager
{
    Task<Guid> CreateFromAsync(IManualEntry value, CancellationToken? token = null);
    Task<IDecodedCredential> DecodeUnknownCredentialAsync(string xmlData, CancellationToken? token = null);
    Task<IUndecodedWeigandInfo> GetUndecodedWiegandUniqueWorkflowAsync(Guid format, long facility, long cardNumber, CancellationToken? token = null);
}
