namespace Lantedor.Mobile.Core.Geolocation
{
    /// <summary>
    /// How a map follows the user's position.
    /// </summary>
    public enum GeolocationMode
    {
        None,
        Disabled = None,
        Off = None,
        Location,
        NoTrackingUser,
        TrackingUser,
        FollowUser,
        AutomaticUserTracking,
        Heading,
        Compass,
        TrackingUserWithHeading,
    }
}
