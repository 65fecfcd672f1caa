/*
 * Picks which incoming-call controller to resolve from the container. A call that arrives as a
 * push gets the push-notification initiator; any other call gets the registered
 * IVoIPIncomingCallController.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.Application.Services;

internal sealed class VoIPIncomingCallControllerFactory : IVoIPIncomingCallControllerFactory
{
    private readonly IContainerProvider _resolver;

    public VoIPIncomingCallControllerFactory(IContainerProvider resolver)
    {
        _resolver = resolver;
    }

    public IVoIPIncomingCallController Create(bool isIncomingCallAPush)
    {
        if (isIncomingCallAPush)
        {
            return _resolver.Resolve<IVoIPPushNotificationCallInitiator>();
        }
        else
        {
            return _resolver.Resolve<IVoIPIncomingCallController>();
        }
    }
}
