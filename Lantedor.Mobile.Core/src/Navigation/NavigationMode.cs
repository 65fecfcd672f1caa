namespace Lantedor.Mobile.Core.Navigation;

/// <summary>
/// How a page is reached.
/// </summary>
public enum NavigationMode
{
    /// <summary>
    /// The page was just created and shown for the first time.
    /// </summary>
    New,

    /// <summary>
    /// The page is shown again after a page above it was closed.
    /// </summary>
    Back,

    /// <summary>
    /// The page, already shown before, appears again without a page above it being closed.
    /// </summary>
    Regular,
}
