/*
 * Json.NET converter for string values only: writing emits the string raw, so text holding JSON or
 * script appears unquoted; reading returns the token's value unchanged.
 */
using Newtonsoft.Json;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript;

public class PlainJsonStringConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(string);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        return reader.Value;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        writer.WriteRawValue((string)value);
    }
}
