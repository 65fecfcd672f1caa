/*
 * Note data formats, serialized to JSON by name rather than by number.
 */
using System.Text.Json.Serialization;

namespace Lantedor.Mobile.MissionControl.Enums
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum NoteDataFormat
    {
        Unknown,
        JSON,
        XML,
    }
}
