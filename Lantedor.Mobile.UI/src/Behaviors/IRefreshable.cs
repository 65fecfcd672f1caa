namespace Lantedor.Mobile.UI.Behaviors;

/// <summary>
/// Lets a view be told to reload or to scroll to the top.
/// </summary>
public interface IRefreshable
{
    // Forcefully refresh the view
    event EventHandler Refreshed;

    // Forcefully scroll to the start/top of items
    event EventHandler ScrollToTopRequested;
}
