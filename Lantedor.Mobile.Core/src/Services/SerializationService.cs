/*
 * Writes and reads JSON with Newtonsoft.Json by default, or with System.Text.Json when a call asks
 * for NativeJson, whose reads match property names case-insensitively.
 */
using Newtonsoft.Json;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// <see cref="ISerializationService"/> writing JSON.
    /// </summary>
    public sealed class SerializationService : ISerializationService
    {
        /// <summary>
        /// One options instance shared by every System.Text.Json call.
        /// </summary>
        private static readonly System.Text.Json.JsonSerializerOptions NativeOptions = new()
        {
            PropertyNameCaseInsensitive = true,
        };

        /// <inheritdoc />
        public string SerializeObject(object value, SerializationFormat format = SerializationFormat.Json) =>
            format == SerializationFormat.NativeJson
                ? System.Text.Json.JsonSerializer.Serialize(value, value?.GetType() ?? typeof(object), NativeOptions)
                : JsonConvert.SerializeObject(value);

        /// <inheritdoc />
        public T DeserializeObject<T>(string value, SerializationFormat format = SerializationFormat.Json)
        {
            // Null or empty text gives the default of T without reaching either serializer.
            if (string.IsNullOrEmpty(value))
            {
                return default;
            }

            return format == SerializationFormat.NativeJson
                ? System.Text.Json.JsonSerializer.Deserialize<T>(value, NativeOptions)
                : JsonConvert.DeserializeObject<T>(value);
        }
    }
}
