/*
 * Navigation parameter for a network test page that completes with a TestNetworkResult.
 */
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Application.Pages.Diagnostics;

public sealed class TestNetworkParameters : TaskCompletionNavigationParameters<TestNetworkResult>
{
}
