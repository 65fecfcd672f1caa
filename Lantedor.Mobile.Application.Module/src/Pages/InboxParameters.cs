namespace Lantedor.Mobile.Application.Pages;

using Lantedor.Mobile.Core.Navigation;
using Lantedor.Workspace.Components.Envelopes;

/// <summary>
/// Represents the parameters needed to navigate onto an inbox page.
/// </summary>
public sealed class InboxParameters : NavigationParameters
{
	/// <summary>
	/// Gets or sets the notification envelope to display.
	/// </summary>
	public NotificationEnvelopeBase? Envelope { get; set; }
}
