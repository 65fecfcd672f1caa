/*
 * Holds one field's value lazily: the JSON token is kept until a read converts it, after which the
 * converted object is cached and the token dropped. Set and SetValue replace the value and mark it
 * Dirty. ToToken turns what is held back into JSON, handing back the untouched token if nothing
 * converted it, or serializing a cached collection, dictionary or field object through its own
 * ToJson. The collection getters wrap their items in a FieldCollection or FieldDictionary bound to
 * the parent object and field id.
 */
using System.Collections.Generic;

using Lantedor.Sdk.Rest.Client.Helpers;
using System.Linq;
using Newtonsoft.Json.Linq;


namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public class FieldValue
    {
        /// <summary>
        /// Raw JSON not yet converted; set to null once a read caches _object.
        /// </summary>
        private JToken _token;
        /// <summary>
        /// Cached converted value; null means nothing has been extracted, so a stored null reads as
        /// not extracted.
        /// </summary>
        private object _object;

        /// <summary>
        /// Set by Set and SetValue; nothing in this class clears it.
        /// </summary>
        public bool Dirty { get; set; }
        public string FieldId { get; private set; }

        public bool IsExtracted => _object != null;

        public FieldValue(string fieldId, JToken token)
        {
            FieldId = fieldId;
            _token = token;
            _object = null;
        }

        public void Set(JToken token)
        {
            _token = token;
            _object = null;
            Dirty = true;
        }

        public void SetValue(object value)
        {
            _token = null;
            _object = value;
            Dirty = true;
        }

        /// <summary>
        /// A cached non-string is formatted with ToString on each call and not re-cached. Otherwise
        /// the token's text becomes the cached value, so later typed reads cast that string instead
        /// of converting the token.
        /// </summary>
        public string Get()
        {
            if (_object != null)
            {
                return _object is string ? (string)_object : _object.ToString();
            }
            _object = _token?.ToString();
            _token = null;
            return (string)_object;
        }

        /// <summary>
        /// The token is converted to T on the first call only; later calls cast the cached object,
        /// so asking for another T afterwards casts the earlier result rather than reconverting.
        /// </summary>
        public T Get<T>()
        {
            if (_object == null)
            {
                if (_token != null)
                {
                    _object = _token.ToObject<T>();
                }
                _token = null;
            }
            return (T)_object;
        }

        public T GetFieldObject<TImpl, T>() where TImpl : IFieldObject, new() where T : class, IFieldObject
        {
            if (_object == null)
            {
                // The token becomes a JObject that a new TImpl loads its fields from; the TImpl is
                // cached and returned cast to T.
                var jobject = _token.ToObject<JObject>();
                if (jobject != null)
                {
                    var rawObject = new TImpl();
                    rawObject.LoadFields(jobject);
                    _object = rawObject;
                    _token = null;
                }
            }
            return (T)_object;
        }

        public IList<T> GetFieldArray<T>(IFieldObject parent, string fieldId)
        {
            if (_object == null)
            {
                // Each array element is converted to T and added, and DetectChanges is called once
                // the initial items are in.
                var collection = new FieldObject.FieldCollection<T, T>(parent, fieldId);
                foreach (var jtoken in _token.ToArray())
                {
                    var obj = jtoken.ToObject<T>();
                    collection.Add(obj);
                }
                collection.DetectChanges();
                _object = collection;
                _token = null;
            }
            return (IList<T>)_object;
        }

        public IDictionary<TKey, TValue> GetFieldDictionary<TKey, TValue>(IFieldObject parent, string fieldId)
        {
            if (_object == null)
            {
                var collection = new FieldObject.FieldDictionary<TKey, TValue>(parent, fieldId);
                // The whole token is converted to a dictionary at once and its pairs copied into
                // the FieldDictionary.
                var data = _token.ToObject<Dictionary<TKey, TValue>>();
                foreach (var pair in data)
                {
                    collection.Add(pair.Key, pair.Value);
                }
                collection.DetectChanges();
                _object = collection;
                _token = null;
            }
            return (IDictionary<TKey, TValue>)_object;
        }

        public IList<T> GetFieldObjectArray<TImpl, T>(IFieldObject parent, string fieldId) where TImpl : FieldObject, new() where T : class, IFieldObject
        {
            if (_object == null)
            {
                // Each element's JSON object is loaded into a new TImpl before it is added as T.
                var collection = new FieldObject.FieldCollection<TImpl, T>(parent, fieldId);
                foreach (var jtoken in _token.ToArray())
                {
                    var obj = new TImpl();
                    obj.LoadFields(jtoken.ToObject<JObject>());
                    collection.Add(obj as T);
                }
                collection.DetectChanges();
                _object = collection;
                _token = null;
            }
            return (IList<T>)_object;
        }

        public IDictionary<TKey, TValue> GetFieldObjectDictionary<TKey, TValueImpl, TValue>(IFieldObject parent, string fieldId) where TValueImpl : FieldObject, TValue, new() where TValue : class, IFieldObject
        {
            if (_object == null)
            {
                var collection = new FieldObject.FieldDictionary<TKey, TValue>(parent, fieldId);
                var data = _token.ToObject<Dictionary<TKey, TValueImpl>>();
                foreach (var pair in data)
                {
                    var obj = new TValueImpl();
                    obj.LoadFields(pair.Value.ToJson(false));
                    collection.Add(pair.Key, pair.Value);
                }
                collection.DetectChanges();
                _object = collection;
                _token = null;
            }
            return (IDictionary<TKey, TValue>)_object;
        }

        public object GetRaw()
        {
            return _object;
        }

        public JToken ToToken()
        {
            // A value never read goes back out as the same token.
            if (_token != null)
                return _token;
            if (_object is FieldObject.IFieldCollection collection)
                return collection.ToJson();
            if (_object is FieldObject.IFieldDictionary dictionary)
                return dictionary.ToJson();
            // Field objects are tested after collections and dictionaries; plain values such as
            // numbers or strings go through JToken.FromObject.
            if (_object is IFieldObject obj)
                return obj.ToJson(false);
            if (_object == null)
                return null;
            return JToken.FromObject(_object);
        }
    }

}
