using System;

namespace Lantedor.Mobile.Geolocation
{
    /// <summary>
    /// Listener settings
    /// </summary>
    public class ListenerSettings
    {
        /// <summary>
        /// Gets or sets the activity type.
        /// </summary>
        /// <value>The type of the activity.</value>
        public ActivityType ActivityType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether allow to work in background.
        /// </summary>
        public bool AllowBackgroundUpdates { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether defer location updates until a certain distance/time is met.
        /// </summary>
        public bool DeferLocationUpdates { get; set; }

        /// <summary>
        /// Gets or sets the deferral distance meters.
        /// </summary>
        /// <value>The deferral distance meters.</value>
        public double? DeferralDistanceMeters { get; set; }

        /// <summary>
        /// Gets or sets the deferral time.
        /// </summary>
        /// <value>The deferral time.</value>
        public TimeSpan? DeferralTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the app should listen for significant changes in location, when <see cref="AllowBackgroundUpdates" /> is <c>true</c>.
        /// </summary>
        public bool ListenForSignificantChanges { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether location updates should automatically pause when the location is unlikely to change.
        /// </summary>
        public bool PauseLocationUpdatesAutomatically { get; set; } = true;
    }

    /// <summary>
    /// Activity type
    /// </summary>
    public enum ActivityType
    {
        /// <summary>
        /// Other
        /// </summary>
        Other = 0,

        /// <summary>
        /// Automotive navigation
        /// </summary>
        AutomotiveNavigation = 1,

        /// <summary>
        /// Fitness
        /// </summary>
        Fitness = 2,

        /// <summary>
        /// Other navigation
        /// </summary>
        OtherNavigation = 3,
    }
}
