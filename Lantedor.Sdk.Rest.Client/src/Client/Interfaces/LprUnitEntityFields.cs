/*
 * Adds two LPR unit names to UnitEntityFields.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class LprUnitEntityFields : UnitEntityFields
    {
        public const string ExtendedInfoField = "ExtendedInfo";
        public const string LprUnitTypeField = "LprUnitType";
    }
}
