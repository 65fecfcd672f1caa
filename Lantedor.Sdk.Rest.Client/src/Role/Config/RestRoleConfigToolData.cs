using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Lantedor.Sdk.Rest.Client.Role.CodeGeneration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Role.Config
{
    /// <summary>
    /// JSON body used to transmit the ConfigTool data when CenControlPlane Requests to the plugin.
    /// </summary>
    public class RestRoleConfigToolData : RestParameter
    {
        /// <summary>
        /// Gets or sets the list of features the plugin should expose.
        /// </summary>
        [RestParameterProperty(true)]
        public List<Feature> Features { get; set; } = new List<Feature>();

        /// <summary>
        /// Gets or sets a list of custom key/value pairs the plugin should use.
        /// </summary>
        [RestParameterProperty(true)]
        public List<KeyValueParam> AdvancedSettings { get; set; } = new List<KeyValueParam>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public RestRoleConfigToolData()
        {
            // These flags are set on every instance, including the ones Clone and Load create
            // through new().
            this.CanExpand = false;
            this.PreverseHierarchy = true;
        }

        /// <summary>
        /// Clone the body, to a new instance.
        /// </summary>
        /// <typeparam name="T">Type of body to clone to.</typeparam>
        /// <returns>A clone of the body.</returns>
        public T Clone<T>()
            where T : RestRoleConfigToolData, new()
        {
            // The copy goes through the serialized form, so the clone shares no list or setting
            // object with the source.
            return BuildParam<T>(ToString());
        }

        /// <inheritdoc/>
        public static T Load<T>(JToken data)
            where T : RestParameter, new()
        {
            return BuildParam<T>(data);
        }

        /// <summary>
        /// Returns a feature specific setting.
        /// </summary>
        /// <typeparam name="T">Type of setting.</typeparam>
        /// <param name="settingName">Key of the setting.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Setting or default value if not found or type mismatch.</returns>
        public T GetAdvancedSetting<T>(string settingName, T defaultValue)
        {
            // The default is returned when the key is missing, its value is null or empty, or
            // conversion fails.
            T realValue = defaultValue;

            try
            {
                // Find the value as string
                string valueString = this.AdvancedSettings.Where(pair => pair.Key.ToLower() == settingName.ToLower()).Select(x => x.Value).FirstOrDefault();

                if (!string.IsNullOrEmpty(valueString))
                {
                    // Convert it to the requested type
                    TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
                    if (converter != null)
                    {
                        // ConvertFromString uses the current culture, so numbers and dates are
                        // read according to it; an unconvertible string throws and ends in the
                        // default.
                        realValue = (T)converter.ConvertFromString(valueString);
                    }
                }
            }
            catch (Exception)
            {
                // There was a type mismatch.  Return default value
                realValue = defaultValue;
            }

            return realValue;
        }
    }
}
