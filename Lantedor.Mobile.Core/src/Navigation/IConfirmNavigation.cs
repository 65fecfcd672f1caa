namespace Lantedor.Mobile.Core.Navigation;

/// <summary>
/// Asked before a navigation leaves its page; returning false cancels that navigation.
/// </summary>
public interface IConfirmNavigation
{
    /// <summary>
    /// Gets whether the navigation with <paramref name="parameters"/> may go on.
    /// </summary>
    Task<bool> CanNavigateAsync(NavigationParameters parameters);
}
