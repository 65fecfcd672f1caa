/*
 * Adds "SoftwareVersion" to the LocatableEntityFields names.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class PatrollerEntityFields : LocatableEntityFields
    {
        public const string SoftwareVersionField = "SoftwareVersion";
    }
}
