namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Keeps values by key across runs of the application.
    /// </summary>
    public interface IPersistentStorageService
    {
        /// <summary>
        /// Whether a value is stored under <paramref name="key"/>.
        /// </summary>
        bool ContainsKey(string key);

        /// <summary>
        /// Reads the value stored under <paramref name="key"/>, or <paramref name="defaultValue"/>
        /// when none is stored or it does not read as <typeparamref name="T"/>.
        /// </summary>
        T ReadSetting<T>(string key, T defaultValue = default);

        /// <summary>
        /// Stores <paramref name="value"/> under <paramref name="key"/>; true when stored.
        /// </summary>
        bool WriteSetting<T>(string key, T value);

        /// <summary>
        /// Stores <paramref name="value"/>, taken as of <paramref name="type"/>, under
        /// <paramref name="key"/>; true when stored.
        /// </summary>
        bool WriteSetting(Type type, string key, object value);

        /// <summary>
        /// Removes every stored value.
        /// </summary>
        void Clear();
    }
}
