namespace Lantedor.Mobile.Application.Pages.Login.Views;

using Lantedor.Mobile.Core;

/// <summary>
/// Represents a popup displayed while connecting to the server.
/// </summary>
public partial class ConnectingPopupPage : PopupPage
{
    public ConnectingPopupPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Returning true stops the platform from closing the popup, so only the reconnect or cancel
    /// commands can dismiss it.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        // We are not allowed to dismiss this dialog
        base.OnBackButtonPressed();

        // This will prevent the default back button behavior
        return true;
    }
}
