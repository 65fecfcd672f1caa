/*
 * Signs the client in by turning the sign-in data into logon information through the factory. It
 * sends that information with the Security Center client under a certificate-validation context
 * that prompts for untrusted servers. A cancellation before or during the call comes back as a
 * cancelled result rather than an exception, and sign-out goes straight to the client.
 */
using Lantedor.Mobile.Interfaces.Enums;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.Services.SignIn.Data;
using Microsoft.Extensions.Logging;

namespace Lantedor.Workspace.Services.SignIn;

/// <summary>
/// Signs the client in with the logon information the sign-in data makes.
/// </summary>
public sealed class RestSignInService : IRestSignInService
{
    private readonly IWorkspaceSecurityCenterClient _client;
    private readonly ILogonInfoFactory _logonInfoFactory;
    private readonly ICertificateValidationContextService _certificateValidationContextService;
    private readonly ILogger<RestSignInService> _logger;

    public RestSignInService(IWorkspaceSecurityCenterClient client, ILogonInfoFactory logonInfoFactory,
        ICertificateValidationContextService certificateValidationContextService, ILogger<RestSignInService> logger)
    {
        _client = client;
        _logonInfoFactory = logonInfoFactory;
        _certificateValidationContextService = certificateValidationContextService;
        _logger = logger;
    }

    /// <inheritdoc />
    public async Task<SignInResult> SignInAsync(ISignInData signInData, CancellationTokenSource cancellationTokenSource)
    {
        // A null source means the sign-in can't be cancelled; a source that is already cancelled
        // returns before any logon information is made.
        var token = cancellationTokenSource?.Token ?? CancellationToken.None;
        if (token.IsCancellationRequested)
        {
            return SignInResult.CreateCancelledSignInResult();
        }

        // This runs outside the try, so the NotSupportedException for sign-in data that no creator
        // knows reaches the caller.
        var logonInfo = _logonInfoFactory.Create(signInData);
        try
        {
            // The user signing in is asked about a server whose certificate needs their permission;
            // the context is left on the thread that made it.
            using var certificateContext = _certificateValidationContextService.CreateContext(new CertificateValidationArgs { PromptForUntrustedServers = true });
            var response = await _client.LogonAsync(logonInfo, token);
            _logger.LogInformation("Sign-in to {directory} answered {status}", signInData.Directory, response.StatusCode);
            return SignInResult.FromResponse(response);
        }
        catch (OperationCanceledException)
        {
            // Only cancellation is caught here; any other failure of the logon propagates to the
            // caller.
            return SignInResult.CreateCancelledSignInResult();
        }
    }

    /// <inheritdoc />
    public Task SignOutAsync(SignOutMethod signOutMethod)
    {
        return _client.SignOutAsync(signOutMethod);
    }
}
