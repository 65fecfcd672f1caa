using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.AlprImageManager.Converters
{
    /// <summary>
    /// Represents a value converter that returns a string representation of a given object.
    /// </summary>
    public sealed class ObjectToStringConverter : ValueConverter<object, string?>
    {
        /// <inheritdoc />
        public override string Convert(object value)
        {
            // A null value, or a ToString that returns null, shows as an empty string.
            return value?.ToString() ?? string.Empty;
        }
    }
}
