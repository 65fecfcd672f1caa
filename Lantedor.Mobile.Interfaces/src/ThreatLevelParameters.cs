/*
 * Navigation parameters for a threat level view, with one flag for showing its header.
 */
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Interfaces;

public sealed class ThreatLevelParameters : NavigationParameters
{
	public bool ShowHeader { get; set; }
}
