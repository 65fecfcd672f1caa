namespace Lantedor.Workspace.Services;

/// <summary>
/// Gives the controller of an incoming call, whether it came by push notification or not.
/// </summary>
public interface IVoIPIncomingCallControllerFactory
{
    IVoIPIncomingCallController Create(bool isIncomingCallAPush);
}
