namespace Lantedor.Mobile.Core.Navigation;

/// <summary>
/// What a navigation hands to the page it shows. Pages that need more derive their own
/// parameters from it; the navigation service fills in how the page is reached.
/// </summary>
public class NavigationParameters
{
    /// <summary>
    /// Gets or sets how the page is reached.
    /// </summary>
    public NavigationMode NavigationMode { get; set; }

    /// <summary>
    /// Gets whether the page is shown again because the page above it was closed.
    /// </summary>
    public bool IsNavigatingBack => NavigationMode == NavigationMode.Back;

    /// <summary>
    /// Gets or sets whether the page is shown as a modal page.
    /// </summary>
    public bool IsNavigationModal { get; set; }

    /// <summary>
    /// Creates parameters for a page reached the way <paramref name="navigationMode"/> tells.
    /// </summary>
    public static NavigationParameters CreateFrom(NavigationMode navigationMode)
        => new() { NavigationMode = navigationMode };

    /// <summary>
    /// Called when the page these parameters were given to is closed; parameters waiting for a
    /// result give the default one.
    /// </summary>
    internal virtual void OnPageClosed()
    {
    }
}
