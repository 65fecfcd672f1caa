using System;
using System.Collections.Generic;

namespace Lantedor.Mobile.AlprImageManager.Data.API
{
    /// <summary>
    /// A read information.
    /// </summary>
    [Serializable]
    public sealed class ReadInfo
    {
        /// <summary>
        /// Initializes an instance of the <see cref="ReadInfo" /> class.
        /// </summary>
        /// <param name="readId">
        /// The read identifier.
        /// </param>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <param name="plateNumber">
        /// The plate number.
        /// </param>
        /// <param name="plateState">
        /// The state of the plate.
        /// </param>
        /// <param name="timestampOffset">
        /// The timestamp offset.
        /// </param>
        /// <param name="latitude">
        /// The latitude.
        /// </param>
        /// <param name="longitude">
        /// The longitude.
        /// </param>
        /// <param name="metadata">
        /// The metadata.
        /// </param>
        /// <param name="originalValues">
        /// A JSON <see cref="string" /> representation of the original values.
        /// </param>
        public ReadInfo(string readId, string userName, string plateNumber, string plateState, DateTimeOffset timestampOffset, double? latitude, double? longitude, string metadata, string originalValues)
        {
            // Nothing is validated here; CreateDefault passes null for UserName and PlateState.
            this.ReadId = readId;
            this.UserName = userName;
            this.PlateNumber = plateNumber;
            this.PlateState = plateState;
            this.TimestampOffset = timestampOffset;
            this.Latitude = latitude;
            this.Longitude = longitude;
            this.Metadata = metadata;
            // OriginalValues holds a JSON object of string to string and is parsed into
            // EditedFields by ReadInfoDataToModelConverter.
            this.OriginalValues = originalValues;
        }

        /// <summary>
        /// Gets the reading identifier.
        /// </summary>
        public string ReadId { get; }

        /// <summary>
        /// Gets the username.
        /// </summary>
        public string UserName { get; }

        /// <summary>
        /// Gets the plate number.
        /// </summary>
        public string PlateNumber { get; }

        /// <summary>
        /// Gets the state of the plate.
        /// </summary>
        public string PlateState { get; }

        /// <summary>
        /// Gets the timestamp offset.
        /// </summary>
        public DateTimeOffset TimestampOffset { get; }

        /// <summary>
        /// Gets the latitude position.
        /// </summary>
        public double? Latitude { get; }

        /// <summary>
        /// Gets the longitude position.
        /// </summary>
        public double? Longitude { get; }

        /// <summary>
        /// Gets the read metadata.
        /// </summary>
        public string Metadata { get; }

        /// <summary>
        ///  Gets a JSON <see cref="string" /> representation of the original values.
        /// </summary>
        public string OriginalValues { get; }

        /// <summary>
        /// Returns a new instance of the <see cref="ReadInfo" /> class using the original instance values for those that were not specified by the call.
        /// </summary>
        /// <param name="plateState">
        /// A <see cref="string" /> value representing the plate state.
        /// </param>
        /// <param name="plateNumber">
        /// A <see cref="string" /> value representing the plate number.
        /// </param>
        /// <param name="metadata">
        /// A <see cref="string" /> value representing the metadata <see langword="JSON" /> representation
        /// </param>
        /// <param name="originalValues">
        /// A <see cref="string" /> value representing the original values <see langword="JSON" /> representation
        /// </param>
        public ReadInfo CopyWith(string? plateNumber = null, string? plateState = null, string? metadata = null, IDictionary<string,string>? originalValues = null)
        {
            // A null argument keeps the current value for plate number and state. An empty or
            // whitespace metadata also keeps the current value, so metadata cannot be cleared with
            // this method.
            return new ReadInfo(
                ReadId,
                UserName,
                plateNumber ?? PlateNumber,
                plateState ?? PlateState,
                TimestampOffset,
                Latitude,
                Longitude,
                string.IsNullOrWhiteSpace(metadata) ? Metadata : metadata,
                originalValues != null ? System.Text.Json.JsonSerializer.Serialize(originalValues) : OriginalValues);
        }
        
        /// <summary>
        /// Gets a new default <see cref="ReadInfo" />.
        /// </summary>
        public static ReadInfo CreateDefault()
        {
            // Empty metadata and original values parse to null in the converter, so a default read
            // shows "-" for every vehicle field.
            return new ReadInfo(Guid.Empty.ToString(), null, "", null, default, null, null, "", "");
        }
    }
}
