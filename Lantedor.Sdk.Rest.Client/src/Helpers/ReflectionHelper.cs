/*
 * Looks up attributes of type T on types and their properties. GetAll scans the properties on
 * every call without caching. GetAttribute caches each result by type and property name, including
 * null when no attribute is found, so repeated lookups skip reflection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace Lantedor.Sdk.Rest.Client.Helpers;

public class ReflectionHelper<T> where T : Attribute
{
    ConcurrentDictionary<Type, ConcurrentDictionary<string, T>> _dictAttritubes = new ConcurrentDictionary<Type, ConcurrentDictionary<string, T>>();

    /// <summary>
    /// Return the attribute and property type of each property that carries the given attribute class.
    /// </summary>
    public List<KeyValuePair<T, Type>> GetAll(Type type) {
        var list = new List<KeyValuePair<T, Type>>();
        PropertyInfo[] propertyList = type.GetProperties();
        foreach (var prop in propertyList)
        {
            var attr = prop?.GetCustomAttribute<T>();
            if (attr != null)
            {
                list.Add(new KeyValuePair<T, Type>(attr, prop.PropertyType));
            }
        }
        return list;
    }

    /// <summary>
    /// Return the corresponding attribute.
    /// </summary>
    public T GetAttribute(Type type, string propertyName = "")
    {
        // No locking for faster access
        ConcurrentDictionary<string, T> dictAttrs;
        // This read of the cache takes no lock. A miss falls through to the locked path, which
        // checks again because another thread may have filled the entry meanwhile.
        if (_dictAttritubes.TryGetValue(type, out dictAttrs))
        {
            T attr;
            if (dictAttrs.TryGetValue(propertyName, out attr))
            {
                return attr;
            }
        }

        // Slower path
        lock (_dictAttritubes)
        {
            if (_dictAttritubes.TryGetValue(type, out dictAttrs))
            {
                T attr;
                if (dictAttrs.TryGetValue(propertyName, out attr))
                {
                    return attr;
                }
            }
            else
            {
                dictAttrs = new ConcurrentDictionary<string, T>();
                _dictAttritubes.TryAdd(type, dictAttrs);
            }

            // An empty property name means the attribute on the type itself. A missing property
            // yields null, which is cached as well.
            T att = null;
            if (!string.IsNullOrEmpty(propertyName))
            {
                var prop = type.GetProperty(propertyName);
                att = prop?.GetCustomAttribute<T>();
            }
            else
            {
                att = type.GetCustomAttribute<T>();
            }
            // If the key already exists, TryAdd keeps the value stored first.
            dictAttrs.TryAdd(propertyName, att);
            return att;
        }
    }
}
