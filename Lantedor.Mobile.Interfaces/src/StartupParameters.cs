/*
 * Navigation parameters that tell the target page whether this is startup and whether to sign in
 * automatically.
 */
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Interfaces;

public sealed class StartupParameters : NavigationParameters
{
	public bool Startup { get; set; }
	public bool AutoSignIn { get; set; }
}
