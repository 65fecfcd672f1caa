/*
 * Declares no members, so it exposes only what AuthenticationRoleEntityFields provides to callers.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class AdfsRoleEntityFields : AuthenticationRoleEntityFields
    {



    }
}
