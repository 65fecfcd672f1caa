/*
 * Holds the display metadata for one correlation data type: colours, icon, title, map shape,
 * grouping, visibility and a list of named fields. FromPlugin reads it from a plugin descriptor
 * JSON string and ToPlugin writes it back to one, mapping IsMapClusterable to the plugin's
 * IsClusterable. A failure in either direction is traced and yields null rather than an exception.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Plugins.Correlation.Models;
namespace Lantedor.Mobile.Correlation.Common
{
    public sealed class DatumDescriptor : IDatumDescriptor
    {
        public string BackgroundColor { get; set; }
        public string Description { get; set; }
        public List<KeyValuePair<string, string>> Fields { get; set; }
        public string ForegroundColor { get; set; }
        public string Group { get; set; }
        public string Icon { get; set; }
        public bool IsVisible { get; set; }
        public string Title { get; set; }
        public string MapShape { get; set; }
        /// <summary>
        /// Version defaults to 2 and the two map flags to true whenever nothing sets them,
        /// including JSON that omits them.
        /// </summary>
        public int Version { get; set; } = 2;
        public string ResourceDictionary { get; set; } = null;
        public bool IsMapClusterable { get; set; } = true;
        public bool ShowMapEventTooltip { get; set; } = true;

        /// <summary>
        /// Neither written to nor read from JSON, so it exists only in memory.
        /// </summary>
        [JsonIgnore]
        public string FallbackIcon { get; set; } = null;

        #region Transforms

        /// <summary>
        /// Read-only view over Fields itself; null when Fields is null.
        /// </summary>
        [JsonIgnore]
        public IReadOnlyList<KeyValuePair<string, string>> FieldList => Fields;

        /// <summary>
        /// Creates a support correlation search parameter object from a legacy plugin payload
        /// </summary>
        /// <param name="json">The Json containing the plugin data</param>
        /// <returns>The decoded descriptor (or null if nothing)</returns>
        public static DatumDescriptor FromPlugin(string json)
        {
            DatumDescriptor result = null;
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    var desc = JsonConvert.DeserializeObject<Lantedor.Plugins.Correlation.Models.DatumDescriptor>(json);
                    if (desc != null)
                    {
                        // ResourceDictionary, ShowMapEventTooltip and FallbackIcon are not among
                        // the mapped values, so they keep their defaults.
                        result = new DatumDescriptor
                        {
                            BackgroundColor = desc.BackgroundColor,
                            Description = desc.Description,
                            ForegroundColor = desc.ForegroundColor,
                            Group = desc.Group,
                            Icon = desc.Icon,
                            IsVisible = desc.IsVisible,
                            Title = desc.Title,
                            MapShape = desc.MapShape,
                            IsMapClusterable = desc.IsClusterable,
                            Version = desc.Version,
                        };
                        // Fields is copied into a new list only when present; otherwise it stays
                        // null.
                        if (desc.Fields != null)
                        {
                            result.Fields = new List<KeyValuePair<string, string>>(desc.Fields);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Microsoft.Maui.Controls.Application.Current.Trace("Error occured while deserializing the registration's descriptor", ex);
                }
            }
            return result;
        }

        /// <summary>
        /// Creates a plugin payload from a descriptor object
        /// </summary>
        /// <returns>The legacy plugin payload</returns>
        public string ToPlugin()
        {

            // ResourceDictionary, ShowMapEventTooltip and FallbackIcon are not written out, so a
            // round trip through ToPlugin and FromPlugin returns them to their defaults.
            var descriptor = new Lantedor.Plugins.Correlation.Models.DatumDescriptor
            {
                BackgroundColor = BackgroundColor,
                Description = Description,
                ForegroundColor = ForegroundColor,
                Group = Group,
                Icon = Icon,
                IsVisible = IsVisible,
                Title = Title,
                MapShape = MapShape,
                IsClusterable = IsMapClusterable,
                Version = this.Version
            };
            if (Fields != null)
            {
                descriptor.Fields = new List<KeyValuePair<string, string>>(Fields);
            }

            // Stays null if serialization throws; the error is traced instead.
            string result = null;

            try
            {
                result = JsonConvert.SerializeObject(descriptor);
            }
            catch (Exception ex)
            {
                Microsoft.Maui.Controls.Application.Current.Trace("Error occured while serializing the legacy registration's descriptor", ex);
            }

            return result;
        }

        #endregion
    }
}
