namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Turns objects into text and back.
    /// </summary>
    public interface ISerializationService
    {
        /// <summary>
        /// Serializes <paramref name="value"/> to text in the given format.
        /// </summary>
        string SerializeObject(object value, SerializationFormat format = SerializationFormat.Json);

        /// <summary>
        /// Deserializes text in the given format; null or empty text gives the default of
        /// <typeparamref name="T"/>.
        /// </summary>
        T DeserializeObject<T>(string value, SerializationFormat format = SerializationFormat.Json);
    }
}
