namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Gives the localized strings of the application resources.
    /// </summary>
    public interface IResourcesProviderService
    {
        /// <summary>
        /// Gets the string of <paramref name="key"/> in the current culture.
        /// </summary>
        string GetString(string key);
    }
}
