/*
 * Adds one name, "Area", to those inherited from AccessPointEntityFields.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class AreaAccessPointEntityFields : AccessPointEntityFields
    {
        public const string AreaField = "Area";
    }
}
