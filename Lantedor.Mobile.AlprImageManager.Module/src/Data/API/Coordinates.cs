namespace Lantedor.Mobile.AlprImageManager.Data.API
{
    /// <summary>
    /// GPS coordinates.
    /// </summary>
    public class Coordinates
    {
        /// <summary>
        /// Initializes an instance of the <see cref="Coordinates" /> class.
        /// </summary>
        /// <param name="longitude">
        /// A <see cref="double" /> value indicating the <see cref="Coordinates" /> longitude.
        /// </param>
        /// <param name="latitude">
        /// A <see cref="double" /> value indicating the <see cref="Coordinates" /> latitude.
        /// </param>
        public Coordinates(double longitude, double latitude)
        {
            // Note that the constructor takes longitude first, which is the reverse of the usual
            // latitude, longitude order.
            this.Longitude = longitude;
            this.Latitude = latitude;
        }

        /// <summary>
        /// Gets the coordinates longitude.
        /// </summary>
        public double Longitude { get; }

        /// <summary>
        /// Gets the coordinates latitude.
        /// </summary>
        public double Latitude { get; }
    }
}
