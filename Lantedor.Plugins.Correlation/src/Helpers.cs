using System.Collections.Generic;
using System.Text;
using Lantedor.Plugins.Correlation.Contracts;
using Lantedor.Plugins.Correlation.Searching;
using Newtonsoft.Json;

namespace Lantedor.Plugins.Correlation
{
    /// <summary>
    /// Shared helpers for reading stored rows, CSV values and datum attributes.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// Reads a JSON column; a null or blank column gives default(T). Null settings use the
        /// serializer defaults.
        /// </summary>
        public static T ReadJsonNullable<T>(this IDatatableModelLoader loader, int idx, JsonSerializerSettings jsonSettings = null)
        {
            if (loader.IsNull(idx))
            {
                return default(T);
            }

            var json = loader.GetString(idx);
            if (string.IsNullOrWhiteSpace(json))
            {
                return default(T);
            }

            return JsonConvert.DeserializeObject<T>(json, jsonSettings);
        }

        /// <summary>
        /// Gives the settings back, or new default settings when they are null.
        /// </summary>
        public static JsonSerializerSettings AvoidNullable(this JsonSerializerSettings jsonSettings)
        {
            return jsonSettings ?? new JsonSerializerSettings();
        }

        /// <summary>
        /// Splits one CSV line. Fields may be wrapped in double quotes, inside which commas are
        /// kept and a doubled quote stands for one quote: "a,b","c" gives [a,b] and [c]. A null or
        /// empty line gives no fields.
        /// </summary>
        public static string[] ParseCsvLine(string line)
        {
            var fields = new List<string>();
            if (string.IsNullOrEmpty(line))
            {
                return fields.ToArray();
            }

            var field = new StringBuilder();
            var inQuotes = false;
            for (var i = 0; i < line.Length; i++)
            {
                var c = line[i];
                if (inQuotes)
                {
                    if (c == '"')
                    {
                        if (i + 1 < line.Length && line[i + 1] == '"')
                        {
                            field.Append('"');
                            i++;
                        }
                        else
                        {
                            inQuotes = false;
                        }
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    inQuotes = true;
                }
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }

            fields.Add(field.ToString());
            return fields.ToArray();
        }

        /// <summary>
        /// Looks up the attribute a search term tests. A categorical field named with its tag,
        /// such as &lt;Categorical:os&gt;"a","b", is also looked up by its plain name (os). Gives
        /// null when the attribute is missing.
        /// </summary>
        public static string GetValueFromAttributeDictionary(IDictionary<string, string> attributes, ExtendedAttributeSearchTerm searchTerm)
        {
            if (attributes == null || searchTerm?.FieldName == null)
            {
                return null;
            }

            if (attributes.TryGetValue(searchTerm.FieldName, out var value))
            {
                return value;
            }

            if (TagParser.TryParseComplexExtendedAttributeSearchFieldTag(searchTerm.FieldName, out _, out var name, out _) &&
                attributes.TryGetValue(name, out value))
            {
                return value;
            }

            return null;
        }
    }
}
