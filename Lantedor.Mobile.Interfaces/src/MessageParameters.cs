/*
 * Navigation parameters for a message view. They carry an optional notification envelope and flags
 * for direct navigation and for focusing the reply.
 */
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Interfaces.Envelopes;

namespace Lantedor.Mobile.Interfaces;

public sealed class MessageParameters : NavigationParameters
{
	public INotificationEnvelope? Envelope { get; set; }
	public bool DirectNavigation { get; set; }

	public bool FocusOnReply { get; set; }
}
