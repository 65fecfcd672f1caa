/*
 * Adds one name, "CabinReader", to those from EntityFields.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class ElevatorEntityFields : EntityFields
    {
        public const string CabinReaderField = "CabinReader";
    }
}
