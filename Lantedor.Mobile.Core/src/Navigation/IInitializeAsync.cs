namespace Lantedor.Mobile.Core.Navigation;

/// <summary>
/// Initialized with the navigation parameters once, before its page is shown.
/// </summary>
public interface IInitializeAsync
{
    Task InitializeAsync(NavigationParameters parameters);
}
