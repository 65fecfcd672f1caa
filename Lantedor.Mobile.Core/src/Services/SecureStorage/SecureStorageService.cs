using Microsoft.Maui.Storage;

namespace Lantedor.Mobile.Core.Services.SecureStorage
{
    /// <summary>
    /// <see cref="ISecureStorageService{T}"/> over the platform's secure storage: each value is kept
    /// serialized as JSON under its key prefixed by the storage's own key, so storages of different
    /// types never meet.
    /// </summary>
    public sealed class SecureStorageService<T> : ISecureStorageService<T>
    {
        private readonly string _storageKey;
        private readonly ISecureStorage _secureStorage;
        private readonly ISerializationService _serializationService;

        public SecureStorageService(string storageKey, ISecureStorage secureStorage, ISerializationService serializationService)
        {
            _storageKey = storageKey;
            _secureStorage = secureStorage;
            _serializationService = serializationService;
        }

        /// <inheritdoc />
        public async Task<T> GetAsync(string key)
        {
            var text = await _secureStorage.GetAsync(StoredKey(key));
            return string.IsNullOrEmpty(text) ? default : _serializationService.DeserializeObject<T>(text);
        }

        /// <summary>
        /// A null value removes the key, since there is nothing to keep.
        /// </summary>
        public Task SetAsync(string key, T value)
        {
            if (value is null)
            {
                return RemoveAsync(key);
            }

            return _secureStorage.SetAsync(StoredKey(key), _serializationService.SerializeObject(value));
        }

        /// <inheritdoc />
        public Task RemoveAsync(string key)
        {
            _secureStorage.Remove(StoredKey(key));
            return Task.CompletedTask;
        }

        private string StoredKey(string key) => $"{_storageKey}.{key}";
    }
}
