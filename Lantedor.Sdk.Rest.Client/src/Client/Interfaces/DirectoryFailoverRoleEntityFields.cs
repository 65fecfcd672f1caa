/*
 * Adds one name, "ForceDirectoryOnMaster", to those from RoleEntityFields.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class DirectoryFailoverRoleEntityFields : RoleEntityFields
    {
        public const string ForceDirectoryOnMasterField = "ForceDirectoryOnMaster";
    }
}
