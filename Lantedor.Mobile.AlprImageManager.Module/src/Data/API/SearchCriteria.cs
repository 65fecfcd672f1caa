namespace Lantedor.Mobile.AlprImageManager.Data.API
{
    /// <summary>
    /// A search criteria.
    /// </summary>
    public sealed class SearchCriteria
    {
        /// <summary>
        /// Initializes an instance of the <see cref="SearchCriteria" /> class.
        /// </summary>
        /// <param name="image">
        /// A <see cref="string" /> value representing the selected image identifier.
        /// </param>
        /// <param name="timestamp">
        /// A <see cref="string" /> value representing the selected timestamp.
        /// </param>
        /// <param name="deviceId">
        /// A <see cref="string" /> value representing the selected device identifier.
        /// </param>
        /// <param name="deviceName">
        /// A <see cref="string" /> value representing the selected device name.
        /// </param>
        /// <param name="coordinates">
        /// A <see cref="Coordinates" /> instance.
        /// </param>
        /// <param name="userName">
        /// A <see cref="string" /> value representing the username associated to the device.
        /// </param>
        public SearchCriteria(string image, string timestamp, string deviceId, string deviceName, Coordinates coordinates, string userName)
        {
            // Nothing is validated, and Coordinates may be null if passed as such.
            this.Image = image;
            this.Timestamp = timestamp;
            this.DeviceId = deviceId;
            this.DeviceName = deviceName;
            // The Coordinates instance is shared and not copied, but it is immutable.
            this.Coordinates = coordinates;
            this.Username = userName;
        }

        /// <summary>
        /// Gets a <see cref="string" /> value representing the selected image identifier.
        /// </summary>
        public string Image { get; }

        /// <summary>
        /// Gets a <see cref="string" /> value representing the selected timestamp.
        /// </summary>
        public string Timestamp { get; }

        /// <summary>
        /// Gets a <see cref="string" /> value representing the selected device identifier.
        /// </summary>
        public string DeviceId { get; }

        /// <summary>
        /// Gets a <see cref="string" /> value representing the selected device name.
        /// </summary>
        public string DeviceName { get; }

        /// <summary>
        /// Gets a <see cref="Coordinates" /> instance.
        /// </summary>
        public Coordinates Coordinates { get; }

        /// <summary>
        /// Gets a <see cref="string" /> value representing the username associated to the device.
        /// </summary>
        public string Username { get; }

        /// <summary>
        /// Gets a new instance of the <see cref="SearchCriteria" /> class.
        /// </summary>
        public static SearchCriteria CreateDefault()
        {
            // The default uses empty strings and coordinates of (0, 0), which are a real location,
            // so a zero position cannot be told apart from "not set".
            return new SearchCriteria("", "", "", "", new Coordinates(0, 0), "");
        }
    }
}
