/*
 * Writes a Tuple<int, int> as a two-element JSON array, so an IconSize of (24, 32) becomes
 * [24,32]. It only writes: reading such a value throws NotSupportedException.
 */
using System;
using Newtonsoft.Json;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model.Converters;

public class IntTupleToArrayConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        // Matches only the exact Tuple<int, int> type, not other tuple shapes.
        return objectType == typeof(Tuple<int, int>);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        throw new NotSupportedException();
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        var tuple = value as Tuple<int, int>;
        writer.WriteStartArray();
        writer.WriteValue(tuple.Item1);
        writer.WriteValue(tuple.Item2);
        writer.WriteEndArray();
    }
}
