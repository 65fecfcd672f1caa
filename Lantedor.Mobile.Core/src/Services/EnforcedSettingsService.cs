using System.Globalization;
using System.Reflection;
using Lantedor.Mobile.Core.Attributes;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Writes the enforced values into the registered <see cref="IPersistentSettings"/>. A setting
    /// property marked with <see cref="EnforcedSettingAttribute"/> has a companion flag named after
    /// it with the suffix "Enforced", which tells the settings pages to lock it.
    /// </summary>
    public sealed class EnforcedSettingsService : IEnforcedSettingsService
    {
        private const string EnforcedSuffix = "Enforced";

        private readonly IServiceLocator _serviceLocator;
        private readonly ILogger<EnforcedSettingsService> _logger;

        public EnforcedSettingsService(IServiceLocator serviceLocator, ILogger<EnforcedSettingsService> logger = null)
        {
            _serviceLocator = serviceLocator;
            _logger = logger;
        }

        /// <inheritdoc />
        public void Enforce(Dictionary<string, object> enforcedSettings)
        {
            enforcedSettings ??= new Dictionary<string, object>();
            foreach (var settings in _serviceLocator.LocateAll<IPersistentSettings>(LocateBehavior.AllAllowNull))
            {
                foreach (var property in settings.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    var attribute = property.GetCustomAttribute<EnforcedSettingAttribute>();
                    if (attribute == null || !property.CanWrite)
                    {
                        continue;
                    }

                    var enforcedFlag = settings.GetType().GetProperty(property.Name + EnforcedSuffix, BindingFlags.Public | BindingFlags.Instance);
                    if (!enforcedSettings.TryGetValue(attribute.SettingName, out var value) || !TryConvert(value, property.PropertyType, out var converted))
                    {
                        if (value != null)
                        {
                            _logger?.LogWarning("Enforced setting {name} has the value {value}, which is no {type}", attribute.SettingName, value, property.PropertyType.Name);
                        }

                        enforcedFlag?.SetValue(settings, false);
                        continue;
                    }

                    // The flag is lowered while the value is written, so the settings apply the
                    // new value as they do for a change of their own; then the setting is locked.
                    enforcedFlag?.SetValue(settings, false);
                    property.SetValue(settings, converted);
                    enforcedFlag?.SetValue(settings, true);
                }
            }
        }

        /// <summary>
        /// Converts a managed-configuration value (typed, or text) to <paramref name="type"/>. A
        /// number given for a <see cref="TimeSpan"/> is a count of seconds.
        /// </summary>
        private static bool TryConvert(object value, Type type, out object converted)
        {
            converted = null;
            if (value == null)
            {
                return false;
            }

            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsInstanceOfType(value))
            {
                converted = value;
                return true;
            }

            var text = Convert.ToString(value, CultureInfo.InvariantCulture)?.Trim() ?? string.Empty;
            if (type.IsEnum)
            {
                return Enum.TryParse(type, text, true, out converted) && Enum.IsDefined(type, converted);
            }

            if (type == typeof(TimeSpan))
            {
                if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                {
                    converted = TimeSpan.FromSeconds(seconds);
                    return true;
                }

                var parsed = TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out var timeSpan);
                converted = timeSpan;
                return parsed;
            }

            if (type == typeof(Guid))
            {
                var parsed = Guid.TryParse(text, out var guid);
                converted = guid;
                return parsed;
            }

            try
            {
                converted = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception exception) when (exception is FormatException or InvalidCastException or OverflowException)
            {
                return false;
            }
        }
    }
}
