/*
 * Holds zone field names as string constants, added to those inherited from EntityFields. Because
 * they are const, their values are copied into each assembly that uses them, so changing one needs
 * those callers rebuilt.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class ZoneEntityFields : EntityFields
    {
        #region Fields

        public const string AccessControlUnitField = "AccessControlUnit";

        public const string ArmingDelayField = "ArmingDelay";

        public const string ArmingDelayOnField = "ArmingDelayOn";

        public const string ArmingStateField = "ArmingState";

        public const string ZoneStateField = "ZoneState";

        public const string ZoneTypeField = "ZoneType";
        #endregion Fields
    }
}
