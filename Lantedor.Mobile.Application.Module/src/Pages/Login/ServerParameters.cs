/*
 * Navigation parameters for a page that completes with a SignInInfo result.
 */
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Application.Pages.Login;

public sealed class ServerParameters : TaskCompletionNavigationParameters<SignInInfo>
{
    /// <summary>
    /// Defaults to true when the caller does not set it.
    /// </summary>
    public bool EnableCurrentConnection = true;
}
