using Lantedor.Mobile.Core.Container;
using Microsoft.Maui.Storage;

namespace Lantedor.Mobile.Core.Services.SecureStorage
{
    /// <summary>
    /// Registering secure storages.
    /// </summary>
    public static class SecureStorageContainerExtensions
    {
        /// <summary>
        /// Registers an <see cref="ISecureStorageService{T}"/> keeping its values under
        /// <paramref name="storageKey"/>. It uses the <see cref="ISecureStorage"/> registered in the
        /// container (the host of the application may register one), else the platform's.
        /// </summary>
        public static IContainerRegistry RegisterSecureStorage<T>(this IContainerRegistry containerRegistry, string storageKey)
        {
            return containerRegistry.RegisterDelegate<ISecureStorageService<T>>(containerProvider =>
                new SecureStorageService<T>(
                    storageKey,
                    containerRegistry.IsRegistered(typeof(ISecureStorage)) ? containerProvider.Resolve<ISecureStorage>() : Microsoft.Maui.Storage.SecureStorage.Default,
                    containerProvider.Resolve<ISerializationService>()));
        }
    }
}
