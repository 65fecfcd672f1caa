using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// <see cref="IPersistentStorageService"/> keeping every value serialized as JSON in one file
    /// of the application's data folder. Each write saves the whole file (written aside, then
    /// moved over the old one), so a value survives a restart as soon as it is written.
    /// </summary>
    public sealed class PersistentStorageService : IPersistentStorageService
    {
        private const string FileName = "settings.json";

        private readonly object _lock = new();
        private readonly string _filePath;
        private readonly Dictionary<string, JToken> _values;

        /// <summary>
        /// Uses the application's data folder.
        /// </summary>
        public PersistentStorageService() : this(GetAppDataDirectory())
        {
        }

        /// <summary>
        /// Uses the given folder, made when missing.
        /// </summary>
        public PersistentStorageService(string directory)
        {
            Directory.CreateDirectory(directory);
            _filePath = Path.Combine(directory, FileName);
            _values = Load(_filePath);
        }

        /// <inheritdoc />
        public bool ContainsKey(string key)
        {
            lock (_lock)
            {
                return _values.ContainsKey(key);
            }
        }

        /// <inheritdoc />
        public T ReadSetting<T>(string key, T defaultValue = default)
        {
            JToken token;
            lock (_lock)
            {
                if (!_values.TryGetValue(key, out token))
                {
                    return defaultValue;
                }
            }

            try
            {
                return token.Type == JTokenType.Null && default(T) is not null ? defaultValue : token.ToObject<T>();
            }
            catch (Exception e) when (e is JsonException or ArgumentException or InvalidCastException or FormatException)
            {
                return defaultValue;
            }
        }

        /// <inheritdoc />
        public bool WriteSetting<T>(string key, T value) => WriteSetting(typeof(T), key, value);

        /// <inheritdoc />
        public bool WriteSetting(Type type, string key, object value)
        {
            if (key is null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            var token = value is null ? JValue.CreateNull() : JToken.FromObject(value);
            lock (_lock)
            {
                _values[key] = token;
                try
                {
                    Save();
                    return true;
                }
                catch (IOException)
                {
                    return false;
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
            }
        }

        /// <inheritdoc />
        public void Clear()
        {
            lock (_lock)
            {
                _values.Clear();
                Save();
            }
        }

        private void Save()
        {
            var temporaryPath = _filePath + ".tmp";
            File.WriteAllText(temporaryPath, new JObject(_values.Select(pair => new JProperty(pair.Key, pair.Value))).ToString(Formatting.None));
            File.Move(temporaryPath, _filePath, true);
        }

        private static Dictionary<string, JToken> Load(string path)
        {
            var values = new Dictionary<string, JToken>();
            if (!File.Exists(path))
            {
                return values;
            }

            try
            {
                foreach (var property in JObject.Parse(File.ReadAllText(path)).Properties())
                {
                    values[property.Name] = property.Value;
                }
            }
            catch (JsonException)
            {
                // An unreadable file starts over empty; the next write replaces it.
            }

            return values;
        }

        private static string GetAppDataDirectory()
        {
            try
            {
                return FileSystem.Current.AppDataDirectory;
            }
            catch (Exception)
            {
                // Where MAUI has no file system of its own, the user's local application data is used.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lantedor", "SecurityCenterMobile");
            }
        }
    }
}
