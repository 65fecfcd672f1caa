using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Lantedor.Client.Attributes;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Base of the settings groups: each property reads and writes its value under a fixed key of
    /// the <see cref="IPersistentStorageService"/>, and a write that changes the stored value raises
    /// <see cref="PropertyChanged"/> for that property.
    /// </summary>
    public abstract class PersistentSettingsBase : IPersistentSettings
    {
        private readonly IPersistentStorageService _persistentStorageService;

        /// <summary>
        /// Initializes the settings over the storage service.
        /// </summary>
        protected PersistentSettingsBase(IPersistentStorageService persistentStorageService)
        {
            _persistentStorageService = persistentStorageService ?? throw new ArgumentNullException(nameof(persistentStorageService));
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Reads the value under <paramref name="key"/>, or <paramref name="defaultValue"/> when
        /// nothing is stored.
        /// </summary>
        protected T ReadSetting<T>(string key, T defaultValue = default) =>
            _persistentStorageService.ReadSetting(key, defaultValue);

        /// <summary>
        /// Stores <paramref name="value"/> under <paramref name="key"/>. When it differs from the
        /// stored value, <see cref="OnPropertyChanged"/> runs for the calling property.
        /// </summary>
        protected void WriteSetting<T>(string key, T value, [CallerMemberName] string propertyName = null)
        {
            var changed = !_persistentStorageService.ContainsKey(key)
                          || !EqualityComparer<T>.Default.Equals(_persistentStorageService.ReadSetting<T>(key), value);
            _persistentStorageService.WriteSetting(key, value);
            if (changed)
            {
                OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for <paramref name="propertyName"/>.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <inheritdoc />
        public Dictionary<string, object> GetAllSettings() =>
            SettingProperties().ToDictionary(property => property.Name, ReadProperty);

        /// <inheritdoc />
        public string GetAllSettingsToString()
        {
            var builder = new StringBuilder();
            foreach (var property in SettingProperties().Where(property => property.GetCustomAttribute<HideFromDiagnosticTracesAttribute>() is null))
            {
                builder.Append(property.Name).Append(": ").Append(ReadProperty(property)).AppendLine();
            }

            return builder.ToString();
        }

        private IEnumerable<PropertyInfo> SettingProperties() =>
            GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(property => property.CanRead && property.GetMethod!.IsPublic && property.GetIndexParameters().Length == 0)
                .OrderBy(property => property.Name, StringComparer.Ordinal);

        private object ReadProperty(PropertyInfo property)
        {
            try
            {
                return property.GetValue(this);
            }
            catch (TargetInvocationException)
            {
                return null;
            }
        }
    }
}
