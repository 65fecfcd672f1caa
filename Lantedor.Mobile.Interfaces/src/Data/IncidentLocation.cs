/*
 * Holds an incident position as an entity id, a latitude/longitude pair, or nothing; the flags
 * below report which form is present.
 */
using System;
using Newtonsoft.Json;

namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Incident position, given as an entity, a coordinate pair, or neither.
/// </summary>
public class IncidentLocation
{
    /// <summary>
    /// Null members are left out of the JSON.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public Guid? EntityId { get; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public double? Latitude { get; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public double? Longitude { get; }

    /// <summary>
    /// Json.NET calls this constructor when deserializing, matching parameters to the read-only
    /// properties by name.
    /// </summary>
    [JsonConstructor]
    public IncidentLocation(Guid? entityId, double? latitude, double? longitude)
    {
        EntityId  = entityId;
        Latitude  = latitude;
        Longitude = longitude;
    }

    public IncidentLocation(Guid? entityId)
        : this(entityId, null, null)
    {
    }

    public IncidentLocation(double latitude, double longitude)
        : this(null, latitude, longitude)
    {
    }

    /// <summary>
    /// Leaves every member null, so IsSet is false.
    /// </summary>
    public IncidentLocation()
    {
    }

    [JsonIgnore]
    public bool IsSet => IsGeoCoordinated || EntityId.HasValue;

    /// <summary>
    /// Needs both values; a lone latitude counts as not coordinated.
    /// </summary>
    [JsonIgnore]
    public bool IsGeoCoordinated => Latitude.HasValue && Longitude.HasValue;

    /// <summary>
    /// Not serialized, so this flag is lost in a JSON round trip.
    /// </summary>
    [JsonIgnore]
    public bool IsCurrentDeviceLocation { get; set; }
}
