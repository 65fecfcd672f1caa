using System.Text;
using System.Xml.Serialization;
using Lantedor.Mobile.Core;

namespace Lantedor.Mobile.Windows.Controls.Helpers
{
    /// <summary>
    /// XML helpers built on XmlSerializer. The target type must be public with a parameterless
    /// constructor, or XmlSerializer throws.
    /// </summary>
    public static class SerializeHelper
    {
        /// <summary>
        /// Serializes a POCO into XML.
        /// </summary>
        /// <returns>A string that contains the XML document.</returns>
        public static string XmlSerializeToString(this object instance)
        {
            var serializer = new XmlSerializer(instance.GetType());

            // Writing through a StringWriter makes the XML declaration report UTF-16, which is the
            // encoding of the writer and not of any file the text is later saved to.
            var data = new StringBuilder();

            using (var writer = new StringWriter(data))
            {
                serializer.Serialize(writer, instance);
            }

            return data.ToString();
        }

        /// <summary>
        /// Serializes a POCO into XML asynchronously.
        /// </summary>
        /// <returns>A string that contains the XML document.</returns>
        public static Task<string> XmlSerializeToStringAsync(this object instance)
        {
            // Runs on the thread pool so serialization stays off the UI thread. Failures are
            // logged and become a null result instead of an exception, so callers must check for
            // null.
            return Task.Run(() =>
            {
                try
                {
                    return instance.XmlSerializeToString();
                }
                catch (Exception ex)
                {
                    Microsoft.Maui.Controls.Application.Current.Trace("Unable to serialize to Xml", ex);
                    return null;
                }
            });
        }

        /// <summary>
        /// Deserializes a POCO from XML.
        /// </summary>
        /// <typeparam name="T">The type to deserialize.</typeparam>
        /// <returns>An object of type <typeparamref name="T"/>.</returns>
        public static T? XmlDeserializeFromString<T>(this string data)
        {
            // Exceptions are not caught here. Malformed XML makes XmlSerializer throw an
            // InvalidOperationException.
            return (T?)data.XmlDeserializeFromString(typeof(T));
        }

        /// <summary>
        /// Deserializes a POCO from XML.
        /// </summary>
        /// <typeparam name="T">The type to deserialize.</typeparam>
        /// <returns>An object of type <typeparamref name="T"/>.</returns>
        public static Task<T?> XmlDeserializeFromStringAsync<T>(this string data)
        {
            // Failures are logged and become default(T), so for a value type a failed read cannot
            // be told apart from a real default value.
            return Task.Run(() =>
            {
                try
                {
                    return (T?)data.XmlDeserializeFromString(typeof(T));
                }
                catch (Exception ex)
                {
                    Microsoft.Maui.Controls.Application.Current.Trace("Unable to deserialize as Xml", ex);
                    return default(T);
                }
            });
        }

        /// <summary>
        /// A new serializer is built on every call. Null data makes the StringReader throw.
        /// </summary>
        public static object? XmlDeserializeFromString(this string data, Type type)
        {
            var serializer = new XmlSerializer(type);

            using var reader = new StringReader(data);

            return serializer.Deserialize(reader);
        }
    }
}
