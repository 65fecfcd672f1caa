namespace Lantedor.Mobile.Core.Navigation;

/// <summary>
/// The pages registered for navigation, by the name navigation requests use.
/// </summary>
public sealed class NavigationRegistry
{
    private readonly Dictionary<string, Type> _pageTypes = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Makes <paramref name="pageType"/> the page shown for <paramref name="name"/>; a later
    /// registration under the same name replaces it.
    /// </summary>
    public void Register(string name, Type pageType)
    {
        ArgumentNullException.ThrowIfNull(name);
        lock (_pageTypes)
        {
            _pageTypes[name] = pageType;
        }
    }

    /// <summary>
    /// Gets the page type registered under <paramref name="name"/>.
    /// </summary>
    public bool TryGetPageType(string name, out Type pageType)
    {
        lock (_pageTypes)
        {
            pageType = null;
            return name != null && _pageTypes.TryGetValue(name, out pageType);
        }
    }
}
