/*
 * Adds "Color", the same string as AlarmEntityFields.ColorField.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class PermitRuleEntityFields : EntityFields
    {
        public const string ColorField = "Color";
    }
}
