using System;
using System.Collections.Generic;
using System.Globalization;

namespace Lantedor.Mobile.Client
{
    /// <summary>
    /// Advanced settings class.
    /// </summary>
    public class AdvancedSettings
    {
        /// <summary>
        /// Keys are stored lower-cased, matching the lower-cased name used by TryGetValue.
        /// </summary>
        private readonly Dictionary<string, string> _source;

        /// <summary>
        /// Gets the number of advance settings.
        /// </summary>
        public int Count
        {
            get
            {
                return _source.Count;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedSettings"/> class.
        /// </summary>
        public AdvancedSettings()
        {
            _source = new Dictionary<string, string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedSettings"/> class.
        /// </summary>
        /// <param name="advancedSettings">The advanced settings.</param>
        public AdvancedSettings(IDictionary<string, string> advancedSettings)
            : this()
        {
            foreach (var e in advancedSettings)
            {
                // Keys that differ only in case share one entry; the later value is kept.
                _source[e.Key.ToLowerInvariant()] = e.Value;
            }
        }

        /// <summary>
        /// Returns true if the collection of settings contains a key with the specified value.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="name">The key name.</param>
        /// <param name="value">The value.</param>
        public bool ContainsKeyWithValue<T>(string name, T value)
        {
            var containsValue = false;
            // Returns false when the key is missing or its text does not parse as T; it never
            // compares against a default value.
            if (TryGetValue(name, out T currentValue))
            {
                var valueType = typeof(T);
                // String comparison
                if (valueType == typeof(string))
                {
                    // Strings match case-insensitively, so "True" and "true" count as the same
                    // setting value.
                    containsValue = String.Equals((string)(object)currentValue, (string)(object)value, StringComparison.InvariantCultureIgnoreCase);
                }
                else
                {
                    // Throws NullReferenceException when value is null for a reference type T
                    // other than string.
                    containsValue = value.Equals(currentValue);
                }
            }

            return containsValue;
        }

        /// <summary>
        /// Tries to get the specified value.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public bool TryGetValue<T>(string name, out T value)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            var result = false;
            value = default(T);
            // The lookup key is lower-cased, so "Timeout" and "timeout" both look up "timeout".
            var nameLower = name.ToLowerInvariant();

            if (_source.TryGetValue(nameLower, out var sValue) && sValue != null)
            {
                var typeofValue = typeof(T);
                if (typeofValue == typeof(bool))
                {
                    if (Boolean.TryParse(sValue, out bool parsedValue))
                    {
                        value = (T)(object)parsedValue;
                        result = true;
                    }
                    else
                    {
                        // Numeric text is accepted as a boolean: "0" gives false and any other
                        // integer, for example "5" or "-1", gives true.
                        if (Int32.TryParse(sValue, out int iValue))
                        {
                            value = (T)(object)(Convert.ToBoolean(iValue));
                            result = true;
                        }
                    }
                }
                else if (typeofValue == typeof(string))
                {
                    value = (T)(object)sValue;
                    result = true;
                }
                else if (typeofValue == typeof(int))
                {
                    if (Int32.TryParse(sValue, out int parsedValue))
                    {
                        value = (T)(object)parsedValue;
                        result = true;
                    }
                }
                else if (typeofValue == typeof(float))
                {
                    // Float and double parsing use the current culture, so "1,5" may read as 1.5
                    // on one device and fail or read as 15 on another.
                    if (Single.TryParse(sValue, out float parsedValue))
                    {
                        value = (T)(object)parsedValue;
                        result = true;
                    }
                }
                else if (typeofValue == typeof(double))
                {
                    if (double.TryParse(sValue, out double parsedValue))
                    {
                        value = (T)(object)parsedValue;
                        result = true;
                    }
                }
                else if (typeofValue == typeof(TimeSpan))
                {
                    // TimeSpan uses the invariant culture, so "00:05:00" is always five minutes.
                    if (TimeSpan.TryParse(sValue, CultureInfo.InvariantCulture, out TimeSpan parsedValue))
                    {
                        value = (T)(object)parsedValue;
                        result = true;
                    }
                }
            }

            // Types other than bool, string, int, float, double and TimeSpan always return false
            // with value left at default.
            return result;
        }

        /// <summary>
        /// Gets all advanced Settings as string.
        /// </summary>
        /// <returns>Return a string that contains the Advanced Settings.</returns>
        public string GetAllAdvancedSettingsAsString()
        {
            var sAdvancedSettings = "";
            foreach (var item in _source)
            {
                // Produces one "key: value" line per entry, each ending in CRLF; an empty
                // collection returns an empty string.
                sAdvancedSettings += item.Key + ": " + item.Value + "\r\n";
            }

            return sAdvancedSettings;
        }
    }
}
