/*
 * Builds a new SignalingService per call, resolving the signaling API service, the SSE listener
 * and a logger from the DryIoc resolver on each call. CreateOutgoing leaves the bridge ID unset,
 * to be learned from the offer response. CreateIncoming passes the given ID to the constructor,
 * which rejects null or empty values.
 */
using DryIoc;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Signaling.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Services.Signaling;

internal class SignalingServiceFactory : ISignalingServiceFactory
{
    private readonly IResolverContext _resolver;

    public SignalingServiceFactory(IResolverContext resolver)
    {
        _resolver = resolver;
    }

    public ISignalingService CreateOutgoing()
    {
        var signalingService = _resolver.Resolve<ICallSignalingApiService>();
        var sseListener = _resolver.Resolve<ICallSseListener>();
        var logger = _resolver.Resolve<ILogger<SignalingService>>();

        // The created service subscribes to this listener and disposes it in DisposeAsync.
        return new SignalingService(signalingService, sseListener, logger);
    }

    public ISignalingService CreateIncoming(string bridgeId)
    {
        var signalingService = _resolver.Resolve<ICallSignalingApiService>();
        var sseListener = _resolver.Resolve<ICallSseListener>();
        var logger = _resolver.Resolve<ILogger<SignalingService>>();
		
        return new SignalingService(bridgeId, signalingService, sseListener, logger);
    }
}
