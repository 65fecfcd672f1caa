/*
 * Adds one name, "CustomEntityTypeDescriptorId", to those from EntityFields.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class CustomEntityFields : EntityFields
    {
        public const string CustomEntityTypeDescriptorIdField = "CustomEntityTypeDescriptorId";
    }
}
