using System;
using Lantedor.Mobile.Application.Data;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

internal sealed record ClearAliasState(SignInInfo SignInInfo) : Lantedor.FeedbackLoop.IState;

internal sealed record ClearAliasEvent(SignInInfo SignInInfo) : Lantedor.FeedbackLoop.IEvent;

internal sealed record AliasClearedEvent() : Lantedor.FeedbackLoop.IEvent;

/// <summary>
/// Removes the alias of a saved connection through the clearer it is given and always reports
/// completion.
/// </summary>
internal sealed class ClearAliasSideEffect
{
    private readonly Action<SignInInfo> _aliasClearer;

    public ClearAliasSideEffect(Action<SignInInfo> aliasClearer)
    {
        _aliasClearer = aliasClearer;
    }

    internal Lantedor.FeedbackLoop.IEvent Execute(Lantedor.FeedbackLoop.ExecutionContext<ClearAliasState> executionContext)
    {
        _aliasClearer(executionContext.State.SignInInfo);
        return new AliasClearedEvent();
    }
}
