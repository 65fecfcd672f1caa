namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Keeps simple values in the platform's preferences. The platform head registers the
    /// implementation.
    /// </summary>
    public interface IPreferencesService
    {
        /// <summary>
        /// Gets the value under <paramref name="key"/>, or <paramref name="defaultValue"/>.
        /// </summary>
        T Get<T>(string key, T defaultValue);

        /// <summary>
        /// Stores <paramref name="value"/> under <paramref name="key"/>.
        /// </summary>
        void Set<T>(string key, T value);

        /// <summary>
        /// Removes every stored preference.
        /// </summary>
        void Clear();
    }
}
