/*
 * Creates outgoing signaling services, or incoming ones for a given bridge id, and is internal to
 * the assembly.
 */
namespace Lantedor.Mobile.Sipelia.Services.Signaling.Interfaces;

internal interface ISignalingServiceFactory
{
    ISignalingService CreateOutgoing();
    ISignalingService CreateIncoming(string bridgeId);
}
