/*
 * Holds a read record as the app uses it. Identifying, location and vehicle fields are fixed,
 * while the plate number, plate state and timestamp stay settable so a read can be corrected. Each
 * instance starts with its own empty string-to-string EditedFields dictionary.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Mobile.AlprImageManager.Data.Models;

public sealed class ReadInfoModel
{
#region Constructors

    /// <summary>
    /// Latitude and longitude may be null. Every other value, including null strings, is stored as
    /// given without checks.
    /// </summary>
    public ReadInfoModel(string readId,
                         string userName,
                         string plateNumber,
                         string plateState,
                         DateTimeOffset timeOffset,
                         string createdOn,
                         double? latitude,
                         double? longitude,
                         string vehicleType,
                         string vehicleModel,
                         string vehicleColor,
                         string metadata)
    {
        ReadId = readId;
        UserName = userName;
        PlateNumber = plateNumber;
        PlateState = plateState;
        TimeOffset = timeOffset;
        CreatedOn = createdOn;
        Latitude = latitude;
        Longitude = longitude;
        VehicleType = vehicleType;
        VehicleModel = vehicleModel;
        VehicleColor = vehicleColor;
        Metadata = metadata;
        EditedFields = new Dictionary<string, string>();
    }
#endregion
 public string ReadId { get; }
    public string UserName { get; }
    public string PlateNumber { get; set; }
    /// <summary>
    /// CreatedOn is kept as a string next to the typed TimeOffset; nothing here ties the two
    /// together.
    /// </summary>
    public string CreatedOn { get; }
    public DateTimeOffset TimeOffset { get; set; }
    public string PlateState { get; set; }
    public double? Latitude { get; }
    public double? Longitude { get; }
    public string VehicleType { get; }
    public string VehicleModel { get; }
    public string VehicleColor { get; }
    public string Metadata { get; }
    public IDictionary<string, string> EditedFields { get; }
}
