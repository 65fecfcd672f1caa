/*
 * Holds an entity's fields as named JSON values in a case-insensitive dictionary of FieldValue
 * entries, keyed by field id. Subclass properties call the protected accessors, which use
 * CallerMemberName and the FieldAttribute on that property to find the field id, then forward to
 * the public string-keyed methods. Every setter except SetFieldValue marks the entry dirty, drops
 * the cached JSON and raises PropertyChanged with the field id. LoadFields and LoadFrom replace
 * the whole field set and flag it as complete, and after that a missing array or dictionary field
 * throws instead of being created empty. GetUpdateBody sends only dirty fields, and the nested
 * FieldCollection and FieldDictionary types push edits made inside them back to the parent field.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Role.CodeGeneration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// Exception thrown when a field is missing.
    /// </summary>
    public class FieldMissingException : Exception
    {
        /// <summary>
        /// The message is passed through unchanged; ThrowMissingFieldException builds it with an
        /// optional id and type prefix.
        /// </summary>
        public FieldMissingException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Exception thrown when a field does not exist on an object.
    /// </summary>
    public class FieldDoesNotExistException : Exception
    {
        /// <summary>
        /// The message uses Type.ToString, which gives the namespace-qualified type name, together
        /// with the field name exactly as requested.
        /// </summary>
        public FieldDoesNotExistException(Type objectType, string fieldName) : base($"Field '{fieldName}' does not exist on object '{objectType}'.")
        {
        }
    }

    public partial class FieldObject : RestParameter, IFieldObject, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// The name of the field that contains the id.
        /// </summary>
        private const string IdFieldName = "id";

        /// <summary>
        /// The name of the field that contains the type of the entity.
        /// </summary>
        private const string EntityTypeFieldName = "entitytype";

        #region Private Variables

        /// <summary>
        /// Static, so one helper is shared by every FieldObject instance and subclass;
        /// ExtractFieldName uses it to look up the FieldAttribute on a property of the runtime
        /// type.
        /// </summary>
        private static ReflectionHelper<FieldAttribute> _reflectionHelper = new ReflectionHelper<FieldAttribute>();

        /// <summary>
        /// Indicates if the list of fields has been loaded.
        /// </summary>
        private bool _fieldLoaded = false;

        #endregion Private Variables

        #region Private Properties

        /// <summary>
        /// Cached Serialization string.
        /// </summary>
        private string SerializeStringValue { get; set; } = null;

        /// <summary>
        /// Cached Serialization object.
        /// </summary>
        private JObject SerializeJObjectValue { get; set; } = null;

        #endregion Private Properties

        #region Protected Properties

        /// <summary>
        /// Object sync lock.
        /// </summary>
        [JsonIgnore]
        protected internal object Lock { get; } = new object();

        /// <summary>
        /// Parent REST object.
        /// </summary>
        [JsonIgnore]
        internal IRestObject ROParent { get; set; }

        /// <summary>
        /// List of all field keys.
        /// </summary>
        [JsonIgnore]
        protected IList<string> AllFieldsKey
        {
            // Returns a new list built under the lock, so callers can iterate the keys while other
            // threads add fields.
            get
            {
                lock (Lock)
                {
                    return m_fields.Keys.ToList();
                }
            }
        }

        /// <summary>
        /// List of all values of the fields.
        /// </summary>
        [JsonIgnore]
        internal IEnumerable<KeyValuePair<string, FieldValue>> AllValues
        {
            get
            {
                // The Where query is deferred. It is bound to the dictionary held at the time of
                // the call, and IsExtracted is tested only when the caller enumerates it.
                return m_fields.Where(x => x.Value.IsExtracted);
            }
        }

        #endregion Protected Properties

        #region Public Properties

        /// <summary>
        /// List of fields (key and value).
        /// </summary>
        [JsonIgnore]
        public IReadOnlyDictionary<string, FieldValue> Fields => m_fields;

        /// <summary>
        /// True when the object has been disposed.
        /// </summary>
        [JsonIgnore]
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Returns true if the object has been changed since last reset.
        /// </summary>
        [JsonIgnore]
        public virtual bool IsDirty
        {
            // True as soon as any one field is dirty; an object with no fields reports false.
            get
            {
                return m_fields.Any(x => x.Value.Dirty);
            }
            // Writes the same flag to every entry. Assigning false makes GetUpdateBody return null
            // until a setter marks a field dirty again.
            set
            {
                foreach (var field in m_fields.Values)
                {
                    field.Dirty = value;
                }
            }
        }

        #endregion Public Properties

        #region Protected Variables

        /// <summary>
        /// The ordinal ignore-case comparer makes "Name" and "name" the same field. LoadFields
        /// recreates the dictionary with the same comparer, so this rule survives a reload.
        /// </summary>
        protected Dictionary<string, FieldValue> m_fields = new Dictionary<string, FieldValue>(StringComparer.OrdinalIgnoreCase);

        #endregion Protected Variables

        #region Events

        /// <summary>
        /// Raised by the setters and by nested collections through RaisePropertyChanged; the
        /// PropertyName is the field id, not the C# property name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Constructor Methods

        /// <summary>
        /// Default constructor.
        /// </summary>
        public FieldObject()
        {
        }

        #endregion Constructor Methods

        /// <summary>
        /// Dispose of the object.
        /// </summary>
        public virtual void Dispose()
        {
            // Clearing the entries means any later GetField call finds nothing and throws
            // FieldMissingException.
            m_fields.Clear();
            IsDisposed = true;
        }

        #region Get/Set Fields

        /// <summary>
        /// CallerMemberName fills in the name of the calling property, and filePath is not read. If
        /// that property has no FieldAttribute name, the value is dropped without any error,
        /// whereas the protected getters throw in that case.
        /// </summary>
        protected virtual void SetField(JToken newValue, [CallerMemberName] string propertyName = "", [CallerFilePath] string filePath = "")
        {
            var fieldName = ExtractFieldName(propertyName);
            if (!string.IsNullOrEmpty(fieldName))
            {
                SetField(fieldName, newValue);
            }
        }

        /// <summary>
        /// An existing entry is updated in place with Set rather than replaced, so an entry shared
        /// with another object through LoadFrom changes for both. The entry is marked dirty even
        /// when the new value equals the old one.
        /// </summary>
        public virtual void SetField(string fieldId, JToken newValue)
        {
            lock (Lock)
            {
                if (m_fields.TryGetValue(fieldId, out var fieldValue))
                {
                    fieldValue.Set(newValue);
                }
                else
                {
                    fieldValue = new FieldValue(fieldId, newValue);
                    m_fields.Add(fieldId, fieldValue);
                }

                fieldValue.Dirty = true;

                // Clears the cached JSON and string, so the next ToJson or ToString call rebuilds
                // them from the new value.
                ClearSerializedValues();
            }
            // Raised only after the lock is released.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(fieldId));
        }

        /// <summary>
        /// Unlike the protected setters, a property without a FieldAttribute name raises
        /// FieldDoesNotExistException here.
        /// </summary>
        protected virtual string GetField([CallerMemberName] string propertyName = "", [CallerFilePath] string filePath = "")
        {
            var fieldName = ExtractFieldName(propertyName);
            if (!string.IsNullOrEmpty(fieldName))
            {
                return GetField(fieldName);
            }
            else
                throw CreateFieldDoesNotExistException(propertyName);
        }

        protected virtual T GetField<T>([CallerMemberName] string propertyName = "", [CallerFilePath] string filePath = "")
        {
            var fieldName = ExtractFieldName(propertyName);
            if (!string.IsNullOrEmpty(fieldName))
            {
                return GetField<T>(fieldName);
            }
            else
                throw CreateFieldDoesNotExistException(propertyName);
        }

        /// <summary>
        /// ThrowMissingFieldException always throws, so fieldValue.Get() is never reached with a
        /// null entry.
        /// </summary>
        public virtual string GetField(string fieldName)
        {
            lock (Lock)
            {
                m_fields.TryGetValue(fieldName, out var fieldValue);
                if (fieldValue == null)
                {
                    ThrowMissingFieldException(fieldName);
                }

                return fieldValue.Get();
            }
        }

        /// <summary>
        /// Missing fields are handled by type. For a Nullable&lt;T&gt; such as int?, a missing
        /// field returns null instead of throwing. For string or any other reference type,
        /// GetUnderlyingType returns null, so a missing field still throws.
        /// </summary>
        public virtual T GetField<T>(string fieldName)
        {
            lock (Lock)
            {
                m_fields.TryGetValue(fieldName, out var fieldValue);
                if (fieldValue == null)
                {
                    if (Nullable.GetUnderlyingType(typeof(T)) != null)
                    {
                        return default(T);
                    }
                    ThrowMissingFieldException(fieldName);
                }

                return fieldValue.Get<T>();
            }
        }

        protected virtual T GetFieldObject<TImpl, T>([CallerMemberName] string propertyName = "", [CallerFilePath] string filePath = "") where T : class, IFieldObject where TImpl : FieldObject, new()
        {
            var fieldName = ExtractFieldName(propertyName);
            if (!string.IsNullOrEmpty(fieldName))
            {
                return GetFieldObject<TImpl, T>(fieldName);
            }
            else
                throw CreateFieldDoesNotExistException(propertyName);
        }

        /// <summary>
        /// Unlike the array and dictionary getters, a missing single object is never created on
        /// demand; it always throws.
        /// </summary>
        public virtual T GetFieldObject<TImpl, T>(string fieldId) where T : class, IFieldObject where TImpl : FieldObject, new()
        {
            lock (Lock)
            {
                m_fields.TryGetValue(fieldId, out var fieldValue);
                if (fieldValue == null)
                {
                    ThrowMissingFieldException(fieldId);
                }

                return fieldValue.GetFieldObject<TImpl, T>();
            }
        }

        protected virtual void SetFieldObject<T>(T newValue, [CallerMemberName] string propertyName = "", [CallerFilePath] string filePath = "") where T : IFieldObject
        {
            var fieldName = ExtractFieldName(propertyName);
            if (!string.IsNullOrEmpty(fieldName))
            {
                SetFieldObject<T>(fieldName, newValue);
            }
        }

        /// <summary>
        /// Uses SetValue with the object itself rather than Set with a token. A new entry is
        /// created with a null token first and then given the object.
        /// </summary>
        public virtual void SetFieldObject<T>(string fieldId, T newValue) where T : IFieldObject
        {
            lock (Lock)
            {
                if (m_fields.TryGetValue(fieldId, out var fieldValue))
                {
                    fieldValue.SetValue(newValue);
                }
                else
                {
                    fieldValue = new FieldValue(fieldId, null);
                    fieldValue.SetValue(newValue);
                    m_fields.Add(fieldId, fieldValue);
                }

                fieldValue.Dirty = true;

                ClearSerializedValues();
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(fieldId));
        }

        protected virtual IList<T> GetFieldArray<T>([CallerMemberName] string propertyName = "", [CallerFilePath] string filePath = "")
        {
            var fieldName = ExtractFieldName(propertyName);
            if (!string.IsNullOrEmpty(fieldName))
            {
                return GetFieldArray<T>(fieldName);
            }

            throw new FieldDoesNotExistException(GetType(), propertyName);
        }

        /// <summary>
        /// Behaviour depends on whether the field set is complete. Before LoadFields or LoadFrom
        /// has run, a missing array field is created as an empty JArray and then read through the
        /// recursive call, which now finds it. After a load, the same miss is reported as an error.
        /// </summary>
        public virtual IList<T> GetFieldArray<T>(string fieldId)
        {
            lock (Lock)
            {
                m_fields.TryGetValue(fieldId, out var fieldValue);
                if (fieldValue == null)
                {
                    // Example: on a new, never-loaded object, reading an array property for the
                    // first time stores [] for that field and raises PropertyChanged. Because
                    // SetFieldArray marks the entry dirty, IsDirty becomes true.
                    if (_fieldLoaded)
                    {
                        ThrowMissingFieldException(fieldId);
                    }
                    else
                    {
                        // create an empty array in the field
                        SetFieldArray(fieldId, new List<T>());
                        // we call back the method to get the list, this time it wont be null and will return a tracked list of values.
                        return GetFieldArray<T>(fieldId);
                    }
                }

                return fieldValue.GetFieldArray<T>(this, fieldId);
            }
        }

        protected virtual IList<T> GetFieldObjectArray<TImpl, T>([CallerMemberName] string propertyName = "", [CallerFilePath] string filePath = "") where T : class, IFieldObject where TImpl : FieldObject, new()
        {
            var fieldName = ExtractFieldName(propertyName);
            if (!string.IsNullOrEmpty(fieldName))
            {
                return GetFieldObjectArray<TImpl, T>(fieldName);
            }

            throw new FieldDoesNotExistException(GetType(), propertyName);
        }

        /// <summary>
        /// Follows the same load-state rule as GetFieldArray. An empty List&lt;T&gt; is stored as
        /// an empty JArray before the list is read back through FieldValue.GetFieldObjectArray.
        /// </summary>
        public virtual IList<T> GetFieldObjectArray<TImpl, T>(string fieldId) where TImpl : FieldObject, new()
            where T : class, IFieldObject
        {
            lock (Lock)
            {
                m_fields.TryGetValue(fieldId, out var fieldValue);
                if (fieldValue == null)
                {
                    if (_fieldLoaded)
                    {
                        ThrowMissingFieldException(fieldId);
                    }
                    else
                    {
                        // create an empty array in the field
                        SetFieldArray(fieldId, new List<T>());
                        // we call back the method to get the list, this time it wont be null and will return a tracked list of values.
                        return GetFieldObjectArray<TImpl, T>(fieldId);
                    }
                }

                return fieldValue.GetFieldObjectArray<TImpl, T>(this, fieldId);
            }
        }

        protected virtual void SetFieldArray<T>(IList<T> newValue, [CallerMemberName] string propertyName = "", [CallerFilePath] string filePath = "")
        {
            var fieldName = ExtractFieldName(propertyName);
            if (!string.IsNullOrEmpty(fieldName))
            {
                SetFieldArray(fieldName, newValue);
            }
        }

        /// <summary>
        /// The list is serialized with JArray.FromObject, so the entry stores a JSON copy of the
        /// items and not the list instance that was passed in.
        /// </summary>
        public virtual void SetFieldArray<T>(string fieldId, IList<T> newValue)
        {
            lock (Lock)
            {
                if (m_fields.TryGetValue(fieldId, out var fieldValue))
                {
                    fieldValue.Set(JArray.FromObject(newValue));
                }
                else
                {
                    fieldValue = new FieldValue(fieldId, JArray.FromObject(newValue));
                    m_fields.Add(fieldId, fieldValue);
                }

                fieldValue.Dirty = true;

                ClearSerializedValues();
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(fieldId));
        }

        protected virtual IDictionary<TKey, TValue> GetFieldDictionary<TKey, TValue>([CallerMemberName] string propertyName = "", [CallerFilePath] string filePath = "")
        {
            var fieldName = ExtractFieldName(propertyName);
            if (!string.IsNullOrEmpty(fieldName))
            {
                return GetFieldDictionary<TKey, TValue>(fieldName);
            }

            throw new FieldDoesNotExistException(GetType(), propertyName);
        }

        /// <summary>
        /// Follows the same load-state rule as GetFieldArray. A missing field becomes an empty
        /// JObject when the object has not been loaded, and throws once it has.
        /// </summary>
        public virtual IDictionary<TKey, TValue> GetFieldDictionary<TKey, TValue>(string fieldId)
        {
            lock (Lock)
            {
                m_fields.TryGetValue(fieldId, out var fieldValue);
                if (fieldValue == null)
                {
                    if (_fieldLoaded)
                    {
                        ThrowMissingFieldException(fieldId);
                    }
                    else
                    {
                        // create an empty array in the field
                        SetFieldDictionary(fieldId, new Dictionary<TKey, TValue>());
                        // we call back the method to get the list, this time it wont be null and will return a tracked list of values.
                        return GetFieldDictionary<TKey, TValue>(fieldId);
                    }
                }

                return fieldValue.GetFieldDictionary<TKey, TValue>(this, fieldId);
            }
        }

        protected virtual IDictionary<TKey, TValue> GetFieldObjectDictionary<TKey, TValueImpl, TValue>(
            [CallerMemberName] string propertyName = "", [CallerFilePath] string filePath = "")
            where TValueImpl : FieldObject, TValue, new()
            where TValue : class, IFieldObject
        {
            var fieldName = ExtractFieldName(propertyName);
            if (!string.IsNullOrEmpty(fieldName))
            {
                return GetFieldObjectDictionary<TKey, TValueImpl, TValue>(fieldName);
            }

            throw new FieldDoesNotExistException(GetType(), propertyName);
        }

        /// <summary>
        /// The stored entry is read back through FieldValue.GetFieldObjectDictionary, which takes
        /// TValueImpl as the concrete type.
        /// </summary>
        public virtual IDictionary<TKey, TValue> GetFieldObjectDictionary<TKey, TValueImpl, TValue>(string fieldId)
            where TValueImpl : FieldObject, TValue, new()
            where TValue : class, IFieldObject
        {
            lock (Lock)
            {
                m_fields.TryGetValue(fieldId, out var fieldValue);
                if (fieldValue == null)
                {
                    if (_fieldLoaded)
                    {
                        ThrowMissingFieldException(fieldId);
                    }
                    else
                    {
                        // create an empty array in the field
                        SetFieldDictionary(fieldId, new Dictionary<TKey, TValue>());
                        // we call back the method to get the list, this time it wont be null and will return a tracked list of values.
                        return GetFieldDictionary<TKey, TValue>(fieldId);
                    }
                }

                return fieldValue.GetFieldObjectDictionary<TKey, TValueImpl, TValue>(this, fieldId);
            }
        }

        protected virtual void SetFieldDictionary<TKey, TValue>(IDictionary<TKey, TValue> newValue, [CallerMemberName] string propertyName = "", [CallerFilePath] string filePath = "")
        {
            var fieldName = ExtractFieldName(propertyName);
            if (!string.IsNullOrEmpty(fieldName))
            {
                SetFieldDictionary(fieldName, newValue);
            }
        }

        /// <summary>
        /// The dictionary is serialized with JObject.FromObject, so each key becomes a JSON
        /// property name and the entry holds a JSON copy.
        /// </summary>
        public virtual void SetFieldDictionary<TKey, TValue>(string fieldId, IDictionary<TKey, TValue> newValue)
        {
            lock (Lock)
            {
                if (m_fields.TryGetValue(fieldId, out var fieldValue))
                {
                    fieldValue.Set(JObject.FromObject(newValue));
                }
                else
                {
                    fieldValue = new FieldValue(fieldId, JObject.FromObject(newValue));
                    m_fields.Add(fieldId, fieldValue);
                }

                fieldValue.Dirty = true;

                ClearSerializedValues();
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(fieldId));
        }

        /// <summary>
        /// Checks if the object has a field.
        /// </summary>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        public virtual bool HasField(string fieldId)
        {
            lock (Lock)
            {
                // True when any entry exists for the id, whether or not a value has been
                // extracted; HasFieldValue also checks that.
                return m_fields.ContainsKey(fieldId);
            }
        }

        /// <summary>
        /// Checks if the object has a value for the field.
        /// </summary>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        public virtual bool HasFieldValue(string fieldId)
        {
            lock (Lock)
            {
                // Returns the entry's IsExtracted flag. A missing entry returns false after the
                // lock is released.
                if (m_fields.TryGetValue(fieldId, out var fieldValue))
                {
                    return fieldValue.IsExtracted;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike SetField, this leaves the Dirty flag and the cached JSON untouched. A change made
        /// only through this method therefore does not appear in GetUpdateBody.
        /// </summary>
        public virtual void SetFieldValue(string fieldId, object newValue)
        {
            lock (Lock)
            {
                if (m_fields.TryGetValue(fieldId, out var fieldValue))
                {
                    fieldValue.SetValue(newValue);
                }
                else
                {
                    fieldValue = new FieldValue(fieldId, null);
                    fieldValue.SetValue(newValue);
                    m_fields.Add(fieldId, fieldValue);
                }
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(fieldId));
        }

        #endregion Get/Set Fields

        #region Methods

        /// <summary>
        /// Current object is loaded with fields from the json config.
        /// </summary>
        /// <param name="config"></param>
        public void LoadFields(string config)
        {
            // JObject.Parse throws when the text is not valid JSON or its root is not an object.
            LoadFields(JObject.Parse(config));
        }
        /// <summary>
        /// Current object is loaded with fields from the json config.
        /// </summary>
        /// <param name="config"></param>
        public void LoadFields(JObject config)
        {
            lock (Lock)
            {
                // Builds a new dictionary rather than clearing the old one. A dictionary obtained
                // earlier through Fields keeps its old contents, and the keys of a JObject are
                // unique, so Add cannot collide here.
                m_fields = new Dictionary<string, FieldValue>(StringComparer.OrdinalIgnoreCase);
                foreach (var item in config)
                {
                    m_fields.Add(item.Key, new FieldValue(item.Key, item.Value));
                }

                ClearSerializedValues();
            }
            // Called after the lock is released. It flags the field set as complete and clears the
            // caches again.
            FieldLoaded();
        }

        /// <summary>
        /// Current object fields will be shared with the source.
        /// </summary>
        /// <param name="source"></param>
        public void LoadFrom(IFieldObject source)
        {
            lock (Lock)
            {
                // Clears the existing dictionary in place, unlike LoadFields, which swaps in a new
                // instance.
                m_fields.Clear();
                foreach (var field in source.Fields)
                {
                    // Adds the source's own FieldValue instances, not copies. A later SetField on
                    // an existing key, in either object, therefore changes both, while a newly
                    // added key is seen only by the object that added it.
                    m_fields.Add(field.Key, field.Value);
                }

                ClearSerializedValues();
            }
            FieldLoaded();
        }

        /// <summary>
        /// Gets the field name from the Field attribute applied on the PropertyName.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        protected virtual string ExtractFieldName(string propertyName)
        {
            // Uses GetType(), the runtime type, so attributes declared on subclass properties are
            // found.
            var type = GetType();
            var attributeInfo = _reflectionHelper.GetAttribute(type, propertyName);
            return attributeInfo?.Name;
        }

        /// <summary>
        /// This object fields list is considered complete.
        /// </summary>
        protected virtual void FieldLoaded()
        {
            // Once this is set, the array and dictionary getters stop creating missing fields and
            // throw instead.
            _fieldLoaded = true;
            ClearSerializedValues();
        }

        /// <summary>
        /// Get the entity fields as a json object.
        /// </summary>
        /// <returns></returns>
        public virtual JObject ToJson(bool camelCase = false)
        {
            JObject json;
            // Only the default-case output is cached; camelCase output is rebuilt on every call.
            if (SerializeJObjectValue != null && !camelCase)
            {
                json = SerializeJObjectValue;
            }
            else
            {
                json = new JObject();
                lock (Lock)
                {
                    // Fields are sorted by key, so the output order does not depend on the order
                    // in which fields were added.
                    var sortedFields = m_fields.OrderBy(x => x.Key);

                    foreach (var field in sortedFields)
                    {
                        if (camelCase)
                        {
                            // Lower-cases only the first character, so a key "EntityType" is
                            // written as "entityType".
                            json.Add(char.ToLowerInvariant(field.Key[0]) + field.Key.Substring(1), field.Value.ToToken());
                        }
                        else
                        {
                            json.Add(field.Key, field.Value.ToToken());
                        }
                    }
                }

                if (!camelCase)
                {
                    // The same JObject instance is returned to every caller until
                    // ClearSerializedValues runs, so a change made to the returned object also
                    // changes the cache.
                    SerializeJObjectValue = json;
                }
            }

            return json;
        }

        /// <summary>
        /// Get the entity fields as a json object.
        /// </summary>
        /// <returns></returns>
        public virtual JObject ToJson(ICollection<string> filter)
        {
            var json = new JObject();
            // The filter is lower-cased once. Example: a filter of {"Name"} matches a stored key
            // "name" or "NAME", and the output keeps the stored key's case.
            filter = filter.Select(x => x.ToLower()).ToList(); // make everything lower

            // A "*" anywhere in the filter returns every field, using the cached default-case
            // JSON.
            if (filter.Contains("*"))
            {
                return ToJson(false);
            }

            lock (Lock)
            {
                var sortedFields = m_fields.OrderBy(x => x.Key);

                foreach (var field in sortedFields)
                {
                    if (filter.Contains(field.Key.ToLower()))
                    {
                        json.Add(field.Key, field.Value.ToToken());
                    }
                }
            }

            return json;
        }

        public override string ToString()
        {
            // Reuses the compact JSON string until a setter, a load or a nested collection calls
            // ClearSerializedValues.
            if (SerializeStringValue != null)
            {
                return SerializeStringValue;
            }
            else
            {
                // Built from the default-case ToJson, with Formatting.None for a single line
                // without indentation.
                SerializeStringValue = ToJson().ToString(Formatting.None);
                return SerializeStringValue;
            }
        }

        #endregion Methods

        #region Private Methods
        /// <summary>
        /// Creates a <see cref="FieldDoesNotExistException"/> with the specified field name and object type.
        /// </summary>
        /// <param name="fieldName">The name of the field that does not exist.</param>
        /// <returns>A <see cref="FieldDoesNotExistException"/> with the specified field name and object type.</returns>
        protected FieldDoesNotExistException CreateFieldDoesNotExistException(string fieldName) => new FieldDoesNotExistException(GetType(), fieldName);

        /// <summary>
        /// Called when a field is missing. The exception message contains the id and type of the entity, if they are available.
        /// </summary>
        /// <param name="fieldId">The missing field.</param>
        private void ThrowMissingFieldException(string fieldId)
        {
            var idAndType = "";
            // The prefix is added only when both the "id" and "entitytype" entries are present.
            // Example: id 42 of type Asset gives "Id 42, Type Asset : field title not downloaded".
            if (m_fields.TryGetValue(IdFieldName, out var id) && m_fields.TryGetValue(EntityTypeFieldName, out var entityType))
            {
                idAndType = $"Id {id.Get()}, Type {entityType.Get()} : ";
            }

            var message = idAndType + $"field {fieldId} not downloaded";
            FieldMissingException ex = new FieldMissingException(message);
            // A static event, so one handler sees misses from every FieldObject. It runs before
            // the exception is thrown to the caller.
            FieldMissingOccurred?.Invoke(this, ex);

            throw ex;
        }
        #endregion Private Methods

        #region Public Events

        /// <summary>
        /// Event raised when a field is missing.
        /// </summary>
        public static event EventHandler<FieldMissingException> FieldMissingOccurred;

        #endregion Public Events

        /// <summary>
        /// Loads all fields, forcing them to be downloaded from the server.
        /// </summary>
        public virtual void InitializeAllFields()
        {
        }

        /// <summary>
        /// Collects only the dirty entries. Example: right after LoadFields, a single SetField call
        /// on the field name gives {"name": value}. With nothing dirty the method returns null, not
        /// an empty object.
        /// </summary>
        public JObject GetUpdateBody()
        {
            var body = new JObject();
            foreach (var field in m_fields)
            {
                if (field.Value.Dirty)
                {
                    body.Add(field.Key, field.Value.ToToken());
                }
            }

            if (body.Count == 0)
            {
                return null;
            }

            return body;
        }

        /// <summary>
        /// Includes every entry whatever its Dirty flag; an object with no fields returns null.
        /// </summary>
        public JObject GetCreateBody()
        {
            var body = new JObject();
            foreach (var field in m_fields)
            {
                body.Add(field.Key, field.Value.ToToken());
            }

            if (body.Count == 0)
            {
                return null;
            }

            return body;
        }

        /// <summary>
        /// Lets the nested collections raise this object's event with themselves as the sender.
        /// </summary>
        public void RaisePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(sender, args);
        }

        /// <summary>
        /// Public so that nested collections can clear the parent's cache after an edit made inside
        /// them.
        /// </summary>
        public void ClearSerializedValues()
        {
            SerializeJObjectValue = null;
            SerializeStringValue = null;
        }
    }

    /// <summary>
    /// A collection class that can be used to get a Json representation for enumerable field objects.
    /// </summary>
    public partial class FieldObject
    {
        /// <summary>
        /// An observable list bound to one field of a parent object through FieldId. Edits to the
        /// list are written back to the parent as a dirty flag on that field.
        /// </summary>
        internal class FieldCollection<TImpl, T> : ObservableCollection<T>, IFieldCollection
        {
            public string FieldId { get; private set; }

            public IFieldObject Parent { get; private set; }

            public FieldCollection(IFieldObject parent, string fieldId)
            {
                FieldId = fieldId;
                Parent = parent;
            }

            /// <summary>
            /// Stays false until DetectChanges is called, so items added before that call do not
            /// mark the parent field dirty.
            /// </summary>
            private bool _detectChanges = false;

            public void DetectChanges()
            {
                _detectChanges = true;
            }

            /// <summary>
            /// Items that are IFieldObject are serialized through their own ToJson; any other item
            /// is added to the JArray as it is.
            /// </summary>
            public JArray ToJson()
            {
                var result = new JArray();
                foreach (var item in Items)
                {
                    if (item is IFieldObject fieldObject)
                    {
                        result.Add(fieldObject.ToJson());
                    }
                    else
                    {
                        result.Add(item);
                    }
                }
                return result;
            }

            protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                // Each add, remove or replace after DetectChanges marks the parent field dirty,
                // clears the parent's cache and raises the parent's PropertyChanged. Nothing
                // happens if the parent no longer has the field.
                if (_detectChanges)
                {
                    if (Parent.Fields.TryGetValue(FieldId, out var fieldValue))
                    {
                        fieldValue.Dirty = true;
                        Parent.ClearSerializedValues();
                        Parent.RaisePropertyChanged(this, new PropertyChangedEventArgs(FieldId));
                    }
                }

                // Runs whether or not detection is on. Each new IFieldObject item gets a handler
                // so that an edit inside the item marks the parent field dirty and clears its
                // cache. That path does not raise the parent's PropertyChanged.
                if (e.NewItems != null)
                {
                    foreach (var newItem in e.NewItems)
                    {
                        if (newItem is IFieldObject fieldObject)
                        {
                            fieldObject.PropertyChanged += (sender, arg) =>
                            {
                                if (Parent.Fields.TryGetValue(FieldId, out var fieldValue))
                                {
                                    fieldValue.Dirty = true;
                                    Parent.ClearSerializedValues();
                                }
                            };
                        }
                    }
                }

                // The base call raises CollectionChanged after the parent has been updated.
                base.OnCollectionChanged(e);
            }
        }

        internal interface IFieldCollection
        {
            JArray ToJson();
        }

        /// <summary>
        /// The dictionary counterpart of FieldCollection, bound to one parent field by FieldId and
        /// pushing edits back to it in the same way.
        /// </summary>
        internal class FieldDictionary<TKey, TValue> : ObservableDictionary<TKey, TValue>, IFieldDictionary
        {
            public string FieldId { get; private set; }

            public IFieldObject Parent { get; private set; }

            public FieldDictionary(IFieldObject parent, string fieldId)
            {
                FieldId = fieldId;
                Parent = parent;
            }

            /// <summary>
            /// Off until DetectChanges is called, as in FieldCollection.
            /// </summary>
            private bool _detectChanges = false;

            public void DetectChanges()
            {
                _detectChanges = true;
            }

            /// <summary>
            /// Each key is written with ToString, so a key of 5 becomes the property "5".
            /// </summary>
            public JObject ToJson()
            {
                var result = new JObject();
                foreach (var item in this)
                {
                    JToken token;
                    // The value is chosen by type: a JToken is used as it is, an IFieldObject is
                    // serialized with its own ToJson, and anything else is wrapped in a JValue.
                    if (item.Value is JToken jtoken)
                        token = jtoken;
                    else if (item.Value is IFieldObject fieldObject)
                        token = fieldObject.ToJson();
                    else
                        token = new JValue(item.Value);
                    result.Add(item.Key.ToString(), token);
                }
                return result;
            }

            protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                // Follows the same rule as FieldCollection: after DetectChanges, every change
                // marks the parent field dirty, clears the parent's cache and raises the parent's
                // event.
                if (_detectChanges)
                {
                    if (Parent.Fields.TryGetValue(FieldId, out var fieldValue))
                    {
                        fieldValue.Dirty = true;
                        Parent.ClearSerializedValues();
                        Parent.RaisePropertyChanged(this, new PropertyChangedEventArgs(FieldId));
                    }
                }

                // Hooks each new IFieldObject value, so an edit inside it marks the parent field
                // dirty even when detection is off.
                if (e.NewItems != null)
                {
                    foreach (var newItem in e.NewItems)
                    {
                        if (newItem is IFieldObject fieldObject)
                        {
                            fieldObject.PropertyChanged += (sender, arg) =>
                            {
                                if (Parent.Fields.TryGetValue(FieldId, out var fieldValue))
                                {
                                    fieldValue.Dirty = true;
                                    Parent.ClearSerializedValues();
                                }
                            };
                        }
                    }
                }

                base.OnCollectionChanged(e);
            }
        }

        internal interface IFieldDictionary
        {
            JObject ToJson();
        }
    }
}
