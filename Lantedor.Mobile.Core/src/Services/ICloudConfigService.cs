namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Reads the application's remote configuration.
    /// </summary>
    public interface ICloudConfigService
    {
        /// <summary>
        /// Gets the configuration <paramref name="key"/> as <typeparamref name="T"/>; false when
        /// there is none or it does not read as <typeparamref name="T"/>.
        /// </summary>
        bool TryGetConfig<T>(string key, out T value);
    }
}
