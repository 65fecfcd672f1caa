namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model.Enums
{
    /// <summary>
    ///     Configures a Marker Icon style.
    ///     <seealso cref="MarkerIcon" />
    /// </summary>
    public enum MarkerIconStyle
    {
        /// <summary>
        /// Shape of a marker icon: a pin or a circle.
        /// </summary>
        Pin,
        Circle
    }
}
