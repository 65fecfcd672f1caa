namespace Lantedor.Mobile.Application.Pages.Login.Views;

using Lantedor.Mobile.Core;

/// <summary>
/// Defines the <see cref="LoggingOffPopupPage" />.
/// </summary>
public partial class LoggingOffPopupPage : PopupPage
{
	/// <summary>
	/// Initializes a new instance of the <see cref="LoggingOffPopupPage"/> class.
	/// </summary>
	public LoggingOffPopupPage()
	{
		this.InitializeComponent();
	}

	/// <inheritdoc/>
	protected override bool OnBackButtonPressed()
	{
		// Returning true consumes the back press, so the popup cannot be dismissed while sign-out
		// is running.
		return true;
	}
}
