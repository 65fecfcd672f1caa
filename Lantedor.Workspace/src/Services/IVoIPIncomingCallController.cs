using Lantedor.Mobile.Core.WebRtc;

namespace Lantedor.Workspace.Services;

/// <summary>
/// Answers or declines an incoming call.
/// </summary>
public interface IVoIPIncomingCallController
{
    bool IsCallAnswered { get; }

    WebRtcCallDetails GetCallDetails();

    void PerformAnswer();

    void PerformDecline();
}
