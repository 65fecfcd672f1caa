/*
 * Navigation parameters for a web view, holding a page title and the URL to load.
 */
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Interfaces;

public sealed class WebParameters : NavigationParameters
{
	public string Title { get; set; }

	public string Url { get; set; }
}
