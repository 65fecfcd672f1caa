using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Workspace.Common;

/// <summary>
/// The JSON message that a plug-in sends in a custom event: the type of data it carries with the
/// data itself, or an alert's description, address and position.
/// </summary>
public sealed class CustomEventPayload
{
    /// <summary>Gets the type of the data carried (a plug-in data type id).</summary>
    public Guid Type { get; private init; }

    /// <summary>Gets the data carried, as JSON text.</summary>
    public string Payload { get; private init; }

    /// <summary>Gets what happened.</summary>
    public string Description { get; private init; }

    /// <summary>Gets where it happened, as an address.</summary>
    public string Address { get; private init; }

    /// <summary>Gets the latitude of where it happened; 0 when not given.</summary>
    public double Latitude { get; private init; }

    /// <summary>Gets the longitude of where it happened; 0 when not given.</summary>
    public double Longitude { get; private init; }

    /// <summary>
    /// Reads <paramref name="message"/>; false when it is empty or not a JSON object. Property
    /// names are matched without regard to case; the payload may be given as text or as a JSON value.
    /// </summary>
    public static bool TryDeserialize(string message, out CustomEventPayload payload)
    {
        payload = null;
        if (string.IsNullOrWhiteSpace(message))
        {
            return false;
        }

        try
        {
            if (JToken.Parse(message) is not JObject json)
            {
                return false;
            }

            var data = Get(json, nameof(Payload));
            payload = new CustomEventPayload
            {
                Type = Get(json, nameof(Type))?.ToObject<Guid?>() ?? Guid.Empty,
                Payload = data == null || data.Type == JTokenType.Null ? null
                    : data.Type == JTokenType.String ? (string)data : data.ToString(Formatting.None),
                Description = Get(json, nameof(Description))?.ToObject<string>(),
                Address = Get(json, nameof(Address))?.ToObject<string>(),
                Latitude = Get(json, nameof(Latitude))?.ToObject<double?>() ?? 0,
                Longitude = Get(json, nameof(Longitude))?.ToObject<double?>() ?? 0,
            };
            return true;
        }
        catch (Exception exception) when (exception is JsonException or FormatException or ArgumentException or InvalidCastException)
        {
            return false;
        }
    }

    private static JToken Get(JObject json, string name) => json.GetValue(name, StringComparison.OrdinalIgnoreCase);
}
