namespace Lantedor.Mobile.Core.Services;

/// <summary>
/// Where a navigation puts the page it shows.
/// </summary>
public enum NavigationType
{
    /// <summary>
    /// On top of the current page.
    /// </summary>
    Relative,

    /// <summary>
    /// As the only page above the root: every page and modal page open is closed first.
    /// </summary>
    Absolute,

    /// <summary>
    /// In place of the current page.
    /// </summary>
    Replace,

    /// <summary>
    /// In place of every page open: modal pages are closed and the pages below removed, so there
    /// is no going back (returning to the sign-in pages when a session ends).
    /// </summary>
    Forward,

    /// <summary>
    /// As a modal page.
    /// </summary>
    Modal,
}
