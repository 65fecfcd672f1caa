namespace Lantedor.Plugins.Correlation
{
    /// <summary>
    /// Accepted sources local coordinate sources for default correlated data 
    /// </summary>
    public class Coordinate
    {
        /// <summary>
        /// Latitude coordinate
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// Longitude coordinate
        /// </summary>
        public double Longitude { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public Coordinate(double lat, double lon)
        {
            // Values are stored as given, with no range check or normalization, so any double,
            // including NaN, reaches Latitude unchanged.
            Latitude = lat;
            // The argument order is latitude first, then longitude.
            Longitude = lon;
        }
    }
}
