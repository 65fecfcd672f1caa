using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// Interface to a config object that has dynamic fields.
    /// </summary>
    public interface IFieldObject : INotifyPropertyChanged, IDisposable
    {
        #region Public Properties

        /// <summary>
        /// Gets the fields of the object.
        /// </summary>
        IReadOnlyDictionary<string, FieldValue> Fields { get; }

        /// <summary>Gets or sets a value indicating whether the object has changed.</summary>
        bool IsDirty { get; set; }

        #endregion Public Properties

        /// <summary>
        /// Create the config fields from a json string config or Json config.
        /// </summary>
        /// <param name="config">The json object.</param>
        void LoadFields(string config);

        /// <summary>
        /// Create the config fields from a json string config or Json config.
        /// </summary>
        /// <param name="config">The json object.</param>
        void LoadFields(JObject config);

        /// <summary>
        /// Loads the fields from source.
        /// </summary>
        void LoadFrom(IFieldObject source);

        /// <summary>
        /// Return a Json version of the object.
        /// </summary>
        /// <param name="camelCase">if set to <c>true</c> [camel case].</param>
        JObject ToJson(bool camelCase = false);

        /// <summary>
        /// Return a Json version of the object.
        /// </summary>
        /// <param name="filter">The filter.</param>
        JObject ToJson(ICollection<string> filter);

        /// <summary>
        /// Converts to string.
        /// </summary>
        string ToString();

        /// <summary>
        /// Determines whether [has field] [the specified field name].
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        bool HasField(string fieldName);

        /// <summary>
        /// Gets the field.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        string GetField(string fieldName);

        /// <summary>
        ///  Gets a field, deserialized.
        /// </summary>
        /// <param name="fieldName">The fields name.</param>
        T GetField<T>(string fieldName);

        /// <summary>
        /// Initialize all the field of the object
        /// </summary>
        void InitializeAllFields();

        /// <summary>
        /// Sets the a field.
        /// </summary>
        /// <param name="fieldId">The name of the field.</param>
        /// <param name="newValue">The new value.</param>
        void SetField(string fieldId, JToken newValue);

        /// <summary>
        /// Returns a Json Object containing all the changed elements
        /// </summary>
        JObject GetUpdateBody();

        /// <summary>
        /// Sets the array field.
        /// </summary>
        /// <typeparam name="T">The type of each object in the array.</typeparam>
        /// <param name="fieldId">The field name.</param>
        /// <param name="newValue">The new value.</param>
        void SetFieldArray<T>(string fieldId, IList<T> newValue);

        /// <summary>
        /// Sets the value of a field or a property.
        /// </summary>
        /// <param name="fieldId">The name of the field.</param>
        /// <param name="newValue">The new value.</param>
        void SetFieldValue(string fieldId, object newValue);

        /// <summary>
        /// Raise the property changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        void RaisePropertyChanged(object sender, PropertyChangedEventArgs args);

        /// <summary>
        /// Returns a Json Object containing all the changed elements
        /// </summary>
        JObject GetCreateBody();

        /// <summary>
        /// Clear serialized values for reuse.
        /// </summary>
        void ClearSerializedValues();
    }
}
