/*
 * Returns the member names of an enum type T by reading each public static field and calling
 * ToString on its value, which for an enum value is its name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public static class EnumHelper
    {
        public static List<string> GetList<T>()
        {
            List<string> types = new List<string>();

            Type enumType = typeof(T);

            foreach (var item in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                object value = item.GetValue(null);
                types.Add(value.ToString());
            }
            return types;
        }
    }
}
