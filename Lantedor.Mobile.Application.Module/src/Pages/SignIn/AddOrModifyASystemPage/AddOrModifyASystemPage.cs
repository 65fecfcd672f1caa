/*
 * Defines the immutable event and state records exchanged through the feedback loop for the
 * sign-in page. Events carry user actions: a sign-in request, a back press, continue with server
 * data, or an OpenID option choice. States carry sign-in in progress, success, OpenID token
 * refresh and user modification. Being records, they compare by value.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Interfaces.Extensions;
using Lantedor.Workspace.Services.SignIn.Data;
using Lantedor.Workspace.Services.SignIn.Options.Methods;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage;

internal sealed record PerformSignInEvent(SignInData SignInData, SignInInfo SignInInfo) : IEvent;
internal sealed record PerformSignInState(SignInData SignInData, SignInInfo SignInInfo) : IState;
internal sealed record SignInSucceededState(SignInInfo SignInInfo) : IState;


internal sealed record RefreshOpenIdTokenState(SignInInfo SignInInfo) : IState;

internal sealed record GoBackPressedEvent : IEvent;
internal sealed record ModifyUserState(ModifyUserData ModifyUserData) : IState
{
    private const string ValidTokenPasswordPlaceholderString = "**********";
    /// <summary>
    /// These properties forward to the wrapped ModifyUserData so callers can read its fields
    /// straight from the state.
    /// </summary>
    public string? Directory => ModifyUserData.Directory;
    public string? Username => ModifyUserData.Username;
    public string? Password => ModifyUserData.Password;
    public string? Token => ModifyUserData.Token;
    public string? Alias => ModifyUserData.Alias;

    public override string ToString()
    {
        // A null or empty password prints as blank, and any other password prints as asterisks, so
        // the string form never shows it.
        var token = string.IsNullOrEmpty(Password) ? "" :"**********";
        return $"{GetType().Name} {{ Directory:{Directory}, Username:{Username}, Password:{token}, Token:{Token?.Obfuscate()} }}";
    }
}
internal sealed record ModifyUserData(string? Directory, string? Username, string? Password, string? Token, string? Alias)
{
    public const string? UnchangedValue = null;
    /// <summary>
    /// Keeps only the directory and sets the other four fields to UnchangedValue (null), so new
    /// ModifyUserData("d") equals new ModifyUserData("d", null, null, null, null).
    /// </summary>
    public ModifyUserData(string? directory) : this(directory, UnchangedValue, UnchangedValue, UnchangedValue, UnchangedValue)
    {
    }
}
internal sealed record ContinuePressedEvent(ModifyServerData ModifyServerData) : IEvent;

internal sealed record OpenIdSignInOptionSelectedEvent(OpenIdSignInOption OpenIdSignInOption) : IEvent;
