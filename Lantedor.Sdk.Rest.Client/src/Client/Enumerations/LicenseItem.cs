namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// These are const strings, so their values are copied into each calling assembly at compile
    /// time. Changing a value here takes effect in callers only after they are rebuilt.
    /// </summary>
    public class LicenseItem
    {
        /// <summary>
        /// None.
        /// </summary>
        public const string None = "None";

        /// <summary>
        /// Number of web client supported by the license.
        /// </summary>
        public const string WebClientCount = "WebClientCount";

        /// <summary>
        /// Number of mobile server channels supported by the license.
        /// </summary>
        public const string MobileServers = "MobileServers";

        /// <summary>
        /// Number of simultaneous mobile clients supported by the license.
        /// </summary>
        public const string Mobiles = "Mobiles";
    }
}
