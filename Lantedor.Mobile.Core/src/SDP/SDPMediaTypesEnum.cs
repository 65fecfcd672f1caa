namespace Lantedor.Mobile.Core.SDP
{
    /// <summary>
    /// The media of an SDP media section (its "m=" line).
    /// </summary>
    public enum SDPMediaTypesEnum
    {
        /// <summary>
        /// A media name this list does not know.
        /// </summary>
        Unknown,
        Audio,
        Video,
        Application,
        Text,
        Message,
        Image,
    }
}
