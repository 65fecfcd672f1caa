/*
 * Names four body-wearable camera role properties as string constants over those from
 * RoleEntityFields.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class BodyWearableCameraRoleEntityFields : RoleEntityFields
    {
        public const string EnableMultiAgentsField = "EnableMultiAgents";
        public const string RestServerPortField = "RestServerPort";
        public const string UseHttpsField = "UseHttps";
        public const string UsePublicAddressField = "UsePublicAddress";
    }
}
