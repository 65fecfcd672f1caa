namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{

    /// <summary>
    /// Holds field name constants for access points. The strings serve as field keys, so renaming
    /// one changes which field is read or written.
    /// </summary>
    public class AccessPointEntityFields : EntityFields
    {
        /// <summary>
        /// Field name <see cref="IAccessPoint.AccessPointSide"/>.
        /// </summary>
        public const string AccessPointSideField = "AccessPointSide";

        /// <summary>
        /// Field name <see cref="IAccessPoint.AccessPointType"/>.
        /// </summary>
        public const string AccessPointTypeField = "AccessPointType";

        /// <summary>
        /// Field name <see cref="IAccessPoint.DeviceState"/>.
        /// </summary>
        public const string DeviceStateField = "DeviceState";

        /// <summary>
        /// Field name <see cref="IAccessPoint.Parent"/>.
        /// </summary>
        public const string ParentField = "Parent";

        /// <summary>
        /// Field name <see cref="IAccessPoint.TwoManRuleEnabled"/>.
        /// </summary>
        public const string TwoManRuleEnabledField = "TwoManRuleEnabled";



    }
}
