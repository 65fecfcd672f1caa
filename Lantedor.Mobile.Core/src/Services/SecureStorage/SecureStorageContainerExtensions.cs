using Lantedor.Mobile.Core.Container;

namespace Lantedor.Mobile.Core.Services.SecureStorage
{
    /// <summary>
    /// Registering secure storages.
    /// </summary>
    public static class SecureStorageContainerExtensions
    {
        /// <summary>
        /// Registers an <see cref="ISecureStorageService{T}"/> keeping its values under
        /// <paramref name="storageKey"/>, in the platform's secure storage.
        /// </summary>
        public static IContainerRegistry RegisterSecureStorage<T>(this IContainerRegistry containerRegistry, string storageKey)
        {
            return containerRegistry.RegisterDelegate<ISecureStorageService<T>>(containerProvider =>
                new SecureStorageService<T>(
                    storageKey,
                    Microsoft.Maui.Storage.SecureStorage.Default,
                    containerProvider.Resolve<ISerializationService>()));
        }
    }
}
