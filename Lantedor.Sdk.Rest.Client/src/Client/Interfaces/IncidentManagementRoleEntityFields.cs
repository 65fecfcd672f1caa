/*
 * Adds no constants; all it offers is inherited from RoleEntityFields.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class IncidentManagementRoleEntityFields : RoleEntityFields
    {
    }
}
