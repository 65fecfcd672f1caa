/*
 * Applies a new alias to a sign-in entry by passing the state's SignInInfo and NewAlias to the
 * injected setter, then returns an AliasSetEvent.
 */
using System;
using Lantedor.Mobile.Application.Data;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

internal sealed record SetAliasState(SignInInfo SignInInfo, string NewAlias) : Lantedor.FeedbackLoop.IState;

internal sealed record SetAliasEvent(SignInInfo SignInInfo, string NewAlias) : Lantedor.FeedbackLoop.IEvent;

internal sealed record AliasSetEvent() : Lantedor.FeedbackLoop.IEvent;

internal sealed class SetAliasSideEffect
{
    private readonly Action<SignInInfo, string> _aliasSetter;

    public SetAliasSideEffect(Action<SignInInfo, string> aliasSetter)
    {
        _aliasSetter = aliasSetter;
    }

    internal Lantedor.FeedbackLoop.IEvent Execute(Lantedor.FeedbackLoop.ExecutionContext<SetAliasState> executionContext)
    {
        var state = executionContext.State;
        // No exception handling surrounds the setter, so any failure propagates to the caller and
        // no AliasSetEvent is returned.
        _aliasSetter(state.SignInInfo, state.NewAlias);
        return new AliasSetEvent();
    }
}
