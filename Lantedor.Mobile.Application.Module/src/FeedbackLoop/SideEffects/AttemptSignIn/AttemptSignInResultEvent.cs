using Lantedor.FeedbackLoop;

namespace Lantedor.Mobile.Application.FeedbackLoop.SideEffects.AttemptSignIn;

/// <summary>
/// Represents the end result of a sign in attempt.
/// </summary>
/// <param name="DidAttemptSucceed">true if the attempt succeeded, false otherwise.</param>
public sealed record AttemptSignInResultEvent(bool DidAttemptSucceed) : IEvent;
