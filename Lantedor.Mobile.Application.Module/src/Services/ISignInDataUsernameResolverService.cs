/*
 * Tries asynchronously to resolve a username from sign-in data, returning a success flag with the
 * username.
 */
using System.Threading.Tasks;
using Lantedor.Workspace.Services.SignIn.Data;

namespace Lantedor.Mobile.Application.Services;

public interface ISignInDataUsernameResolverService
{
    Task<(bool Success, string Username)> TryResolveAsync(ISignInData signInData);
}
