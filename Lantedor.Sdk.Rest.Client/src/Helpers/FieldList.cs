using Lantedor.Sdk.Rest.Client.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// List of fields.
    /// </summary>
    public class FieldList : IFieldList
    {
        /// <summary>
        /// Fields.
        /// </summary>
        private readonly List<string> _fields = new List<string>();

        /// <summary>
        /// List of fields.
        /// </summary>
        public IList<string> Fields => new List<string>(_fields);

        /// <summary>
        /// List of default fields.
        /// </summary>
        private static readonly List<string> _defaultFields = new List<string>
        {
            "id",
            "name",
            "entitytype"
        };

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="source">Source.</param>
        public FieldList(FieldList source)
        {
            // Copies the source's current fields, including "*" when the source selects
            // everything, so later edits to either list stay independent.
            _fields.AddRange(source.Fields);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="args">List of fields.</param>
        public FieldList(params string[] args)
        {
            // No arguments means "download everything", so the wildcard is stored and the default
            // fields are not added.
            if (args == null || args.Length == 0)
            {
                _fields.Add("*");
            }
            else
            {
                AddField(args);
            }
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Get list of fields as an array.
        /// </summary>
        /// <returns></returns>
        public string[] ToArray()
        {
            return _fields.ToArray();
        }

        /// <summary>
        /// Adds fields, lower-cased and trimmed, skipping empty and duplicate names; once any field
        /// is added, "id", "name" and "entitytype" are appended if absent.
        /// </summary>
        public void AddField(params string[] args)
        {
            // A wildcard list already selects every field, so further names are ignored.
            if (_fields.Contains("*") == true)
            {
                return;
            }

            foreach (var item in args)
            {
                // A "*" anywhere replaces the whole list and stops processing, so fields after it
                // are dropped and no defaults are appended.
                if (item == "*")
                {
                    _fields.Clear();
                    _fields.Add("*");
                    return;
                }
                // Normalising here makes " Name " and "name" count as one field.
                var field = item?.ToLowerInvariant().Trim();
                if (!string.IsNullOrEmpty(field) && !_fields.Contains(field))
                {
                    _fields.Add(field);
                }
            }

            // Defaults come after the requested fields, so AddField("severity") gives
            // "severity,id,name,entitytype".
            foreach (var field in _defaultFields)
            {
                if (!_fields.Contains(field))
                {
                    _fields.Add(field);
                }
            }
        }

        /// <summary>
        /// Add a property to the filter.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="propertyName">Property name.</param>
        public void AddProperty(Type type, string propertyName)
        {
            // A missing property or one without a Field attribute is silently ignored rather than
            // raising an error.
            var property = type.GetProperty(propertyName);
            var field = property?.GetCustomAttribute<FieldAttribute>();
            var fieldName = field?.Name;
            if (!string.IsNullOrEmpty(fieldName))
            {
                AddField(fieldName);
            }
        }

        /// <summary>
        /// Add a list of properties to the filter.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="propertyNames">Collection of property name.</param>
        public void AddProperties(Type type, ICollection<string> propertyNames)
        {
            // Each resolved name goes through AddField, so the defaults are re-checked per
            // property but never duplicated.
            foreach (var propertyName in propertyNames)
            {
                if (!string.IsNullOrEmpty(propertyName))
                {
                    var property = type.GetProperty(propertyName);
                    var field = property?.GetCustomAttribute<FieldAttribute>();
                    var fieldName = field?.Name;
                    if (!string.IsNullOrEmpty(fieldName))
                    {
                        AddField(fieldName);
                    }
                }
            }
        }

        /// <summary>
        /// Clears all fields from the list.
        /// </summary>
        public void Clear()
        {
            // An empty list is not the same as "*": ToString then returns an empty string.
            _fields.Clear();
        }

        /// <summary>
        /// Converts the list of fields to a string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Joins with commas and no spaces, e.g. "id,name,entitytype".
            var stringBuilder = new StringBuilder();
            foreach (var field in _fields)
            {
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.Append($",{field}");
                }
                else
                {
                    stringBuilder.Append($"{field}");
                }
            }
            return stringBuilder.ToString();
        }

        #endregion Public Methods
    }
}
