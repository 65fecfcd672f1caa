using Lantedor.Mobile.Geolocation;

namespace Lantedor.Mobile.Core.Geolocation
{
    /// <summary>
    /// Receives the device's positions from the <see cref="IGeolocationService"/>.
    /// </summary>
    public interface IGeolocationListener
    {
        /// <summary>
        /// Gets what is called with each new position.
        /// </summary>
        Action<DeviceGeolocation> OnPositionUpdated { get; }

        /// <summary>
        /// Gets the least time, in milliseconds, the listener wants between two positions.
        /// </summary>
        int MinimumTimeBeforeUpdateInMS { get; }

        /// <summary>
        /// Gets whether the listener needs the heading with the positions.
        /// </summary>
        bool NeedHeading { get; }
    }
}
