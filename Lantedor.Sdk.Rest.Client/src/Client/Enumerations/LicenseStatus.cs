namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// These are const strings, so each value is compiled into the callers. Editing one requires
    /// callers to be rebuilt before they see the new text.
    /// </summary>
    public class LicenseStatus
    {
        /// <summary>
        /// Valid license.
        /// </summary>
        public const string Valid = "Valid";

        /// <summary>
        /// Invalid license.
        /// </summary>
        public const string Invalid = "Invalid";

        /// <summary>
        /// License invalidated by a hardware change.
        /// </summary>
        public const string InvalidHardwareChange = "InvalidHardwareChange";

        /// <summary>
        /// Invalid ADC.
        /// </summary>
        public const string InvalidADC = "InvalidADC";

        /// <summary>
        /// License is about to expire.
        /// </summary>
        public const string AboutToExpire = "AboutToExpire";

        /// <summary>
        /// Service is under grace period.
        /// </summary>
        public const string GracePeriod = "GracePeriod";

        /// <summary>
        /// Counted item is under license violation.
        /// </summary>
        public const string InViolation = "InViolation";

        /// <summary>
        /// Status list.
        /// </summary>
        public static System.Collections.Generic.List<string> Values { get; private set; } = new System.Collections.Generic.List<string>()
        {
            Valid,
            Invalid,
            InvalidHardwareChange,
            InvalidADC,
            AboutToExpire,
            GracePeriod,
            InViolation,
        };
    }
}
