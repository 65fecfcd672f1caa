using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Mobile.Core.Services.ValueProviderOverriders
{
    /// <summary>
    /// Decorates an <see cref="IValueProviderOverrider{TService}"/> so its overrides are kept in
    /// the <see cref="IPersistentStorageService"/> and come back on the next start.
    /// </summary>
    public sealed class ValueProviderOverriderPersister<TService> : IValueProviderOverrider<TService>
    {
        private readonly IValueProviderOverrider<TService> _inner;
        private readonly IPersistentStorageService _storage;
        private readonly string _storageKey = $"ValueProviderOverrides:{typeof(TService).FullName}";
        private readonly List<StoredOverride> _stored;

        /// <summary>
        /// Initializes the decorator and restores the stored overrides into
        /// <paramref name="inner"/>.
        /// </summary>
        public ValueProviderOverriderPersister(IValueProviderOverrider<TService> inner, IPersistentStorageService storage)
        {
            _inner = inner;
            _storage = storage;
            _stored = ReadStored();
            foreach (var stored in _stored)
            {
                var type = Type.GetType(stored.Type);
                if (type is not null)
                {
                    _inner.OverrideValueFor(type, stored.Key, stored.Value?.ToObject(stored.ValueType is null ? type : Type.GetType(stored.ValueType)));
                }
            }
        }

        /// <inheritdoc />
        public bool TryGetOverridenValue(Type valueType, string key, out object value) => _inner.TryGetOverridenValue(valueType, key, out value);

        /// <inheritdoc />
        public void OverrideValueFor(Type valueType, string key, object value)
        {
            _inner.OverrideValueFor(valueType, key, value);
            _stored.RemoveAll(stored => stored.Key == key && stored.Type == valueType.AssemblyQualifiedName);
            _stored.Add(new StoredOverride
            {
                Type = valueType.AssemblyQualifiedName,
                Key = key,
                Value = value is null ? null : JToken.FromObject(value),
                ValueType = value?.GetType().AssemblyQualifiedName,
            });
            Save();
        }

        /// <inheritdoc />
        public void ClearOverridenValues()
        {
            _inner.ClearOverridenValues();
            _stored.Clear();
            Save();
        }

        private List<StoredOverride> ReadStored()
        {
            var json = _storage.ReadSetting<string>(_storageKey);
            if (string.IsNullOrEmpty(json))
            {
                return new List<StoredOverride>();
            }

            try
            {
                return JsonConvert.DeserializeObject<List<StoredOverride>>(json) ?? new List<StoredOverride>();
            }
            catch (JsonException)
            {
                return new List<StoredOverride>();
            }
        }

        private void Save() => _storage.WriteSetting(_storageKey, JsonConvert.SerializeObject(_stored));

        private sealed class StoredOverride
        {
            public string Type { get; set; }

            public string Key { get; set; }

            public JToken Value { get; set; }

            /// <summary>
            /// The type of the value as it was set, which may differ from <see cref="Type"/> (a
            /// setting's text that didn't parse as its type), so it is read back as it was set.
            /// </summary>
            public string ValueType { get; set; }
        }
    }
}
