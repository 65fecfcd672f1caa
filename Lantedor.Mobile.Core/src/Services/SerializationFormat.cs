namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// The serializer an <see cref="ISerializationService"/> call uses.
    /// </summary>
    public enum SerializationFormat
    {
        /// <summary>
        /// JSON through Newtonsoft.Json, the default.
        /// </summary>
        Json,

        /// <summary>
        /// JSON through the runtime's own System.Text.Json.
        /// </summary>
        NativeJson,
    }
}
