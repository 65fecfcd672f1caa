namespace Lantedor.Mobile.Core.Services.SecureStorage
{
    /// <summary>
    /// Values of type <typeparamref name="T"/> kept encrypted by the phone, each under a key.
    /// </summary>
    public interface ISecureStorageService<T>
    {
        /// <summary>
        /// Gets the value under <paramref name="key"/>, or the default of <typeparamref name="T"/>
        /// when there is none.
        /// </summary>
        Task<T> GetAsync(string key);

        /// <summary>
        /// Stores <paramref name="value"/> under <paramref name="key"/>, replacing any earlier one.
        /// </summary>
        Task SetAsync(string key, T value);

        /// <summary>
        /// Removes the value under <paramref name="key"/>, if any.
        /// </summary>
        Task RemoveAsync(string key);
    }
}
