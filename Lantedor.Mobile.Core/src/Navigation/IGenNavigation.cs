namespace Lantedor.Mobile.Core.Navigation;

/// <summary>
/// The navigation page the application's navigation runs on.
/// </summary>
public interface IGenNavigation
{
    /// <summary>
    /// Gets the navigation page set by <see cref="InitWithRootNavigation"/>.
    /// </summary>
    NavigationPage RootNavigation { get; }

    /// <summary>
    /// Makes <paramref name="rootNavigation"/> the page navigation pushes pages on; must be called
    /// before the first navigation.
    /// </summary>
    void InitWithRootNavigation(NavigationPage rootNavigation);
}
