using System.Threading;
using System.Threading.Tasks;
using Lantedor.Workspace.Services.SignIn;
using Lantedor.Workspace.Services.SignIn.Data;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Provides methods to manage the authentication of the application.
/// </summary>
public interface ISignInFlowService
{
    /// <summary>
    /// Signs in to the server.
    /// </summary>
    /// <param name="signInData">The sign-in data.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>The <see cref="SignInResult"/>.</returns>
    Task<SignInResult> SignInAsync(ISignInData signInData, CancellationTokenSource cancellationToken = null);
}
