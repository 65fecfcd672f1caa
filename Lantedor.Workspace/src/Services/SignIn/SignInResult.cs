using System.Net;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Services.SignIn;

/// <summary>
/// How a sign-in went.
/// </summary>
public sealed class SignInResult
{
    private SignInResult(HttpStatusCode statusCode, string logonResult, IPasswordConstraints passwordConstraints, bool cancelled, string errorMessage)
    {
        StatusCode = statusCode;
        LogonResult = logonResult;
        PasswordConstraints = passwordConstraints;
        Cancelled = cancelled;
        ErrorMessage = errorMessage;
    }

    public bool Succeeded => !Cancelled && StatusCode == HttpStatusCode.OK;

    public HttpStatusCode StatusCode { get; }

    /// <summary>
    /// Gets why the server refused the sign-in ("InvalidCredentials", "PasswordExpired"...).
    /// </summary>
    public string LogonResult { get; }

    /// <summary>
    /// Gets the rules a new password must follow, when the password expired.
    /// </summary>
    public IPasswordConstraints PasswordConstraints { get; }

    public bool Cancelled { get; }

    public string ErrorMessage { get; }

    /// <summary>
    /// The result of the server's answer to a sign-in.
    /// </summary>
    public static SignInResult FromResponse(IRestResponse response)
    {
        return new SignInResult(response.StatusCode, response.LogonResult, response.PasswordConstraints, response.Cancelled, null);
    }

    /// <summary>
    /// The result of a sign-in that was given up, with the reason to show.
    /// </summary>
    public static SignInResult CreateCancelledSignInResult(string errorMessage = null)
    {
        return new SignInResult(default, null, null, true, errorMessage);
    }
}
