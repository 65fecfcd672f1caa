using System;
using Lantedor.Mobile.Application.Data;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

internal sealed record SetAliasState(SignInInfo SignInInfo, string NewAlias) : FeedbackLoop.IState;

internal sealed record SetAliasEvent(SignInInfo SignInInfo, string NewAlias) : FeedbackLoop.IEvent;

internal sealed record AliasSetEvent() : FeedbackLoop.IEvent;

/// <summary>
/// Renames a saved connection through the setter it is given and always reports completion.
/// </summary>
internal sealed class SetAliasSideEffect
{
    private readonly Action<SignInInfo, string> _aliasSetter;

    public SetAliasSideEffect(Action<SignInInfo, string> aliasSetter)
    {
        _aliasSetter = aliasSetter;
    }

    internal FeedbackLoop.IEvent Execute(FeedbackLoop.ExecutionContext<SetAliasState> executionContext)
    {
        var state = executionContext.State;
        // Any exception from the setter is not caught here and reaches the caller.
        _aliasSetter(state.SignInInfo, state.NewAlias);
        return new AliasSetEvent();
    }
}
