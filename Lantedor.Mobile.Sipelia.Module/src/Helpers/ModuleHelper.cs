/*
 * Startup checks that decide whether the mobile calling module can run, each tracing its progress
 * under the SipeliaModuleValidity category. One method asks Security Center for plugin roles and
 * picks the one whose subtype matches a fixed id, returning a found flag plus that role's id. The
 * other fetches the address book through the REST query service and reports whether the book's
 * owner has mobile calling enabled. The two checks are independent and share no state.
 */
using System.Net;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Sipelia.Data.API;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Sipelia.ExternalActions;
using Lantedor.Sdk.Rest.Client.Queries;
using Lantedor.Workspace.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Sipelia.Helpers;

internal static class ModuleHelper
{
    public static async Task<(bool, Guid)> FindSipeliaMobilePluginRoleInstanceId(
        IWorkspaceSecurityCenterClient workspaceSecurityCenterClient)
    {
        Application.Current?.Trace("SipeliaModuleValidity", "Info", "Starting to verify the module validity");

        // Role type id for plugin roles; only roles of this type are requested, and the second id
        // below then selects one of them by subtype.
        var pluginsId = new Guid("{276ED751-BB08-4755-9A59-82B6D855D9CE}");
        var sipeliaApiPluginSubtype = new Guid("{95c242dd-ac80-4117-8860-d133d73a4ae2}");

        var query = new RoleQuery();
        query.Fields.Add("Id");
        query.Fields.Add("RoleSubType");
        query.Fields.Add("RoleTypeId");
        query.RoleTypeIds.Add(pluginsId);

        var pluginsEntities = await workspaceSecurityCenterClient.GetEntitiesAsync<IRoleEntity>(query);

        // A null entity list and a list with no match both lead to the failure tuple; when several
        // roles match, the first one wins.
        var sipeliaApiRole = pluginsEntities?.FirstOrDefault(role => role.RoleSubType == sipeliaApiPluginSubtype);

        if (sipeliaApiRole is null)
        {
            Application.Current?.Trace("SipeliaModuleValidity", "Error",
                $"Unable to find Sipelia Mobile plugin role");
            return (false, Guid.Empty);
        }
        
        return (true, sipeliaApiRole.Id);
    }
    
    /// <summary>
    /// Checks if the currently authenticated user is configured on the Security Center system to receive mobile calls.
    /// </summary>
    /// <returns>True if the user is configured to receive mobile calls, otherwise false.</returns>
    /// <remarks>
    /// This method queries the Sipelia module address book service and checks the current user configuration.
    /// </remarks>
    public static async Task<bool> IsUserConfiguredToReceiveMobileCalls(IRestQueryService queryService, ISerializationService serializationService)
    {
        Application.Current?.Trace("SipeliaModuleValidity", "Info", $"Fetching address book to ensure user config is correct");
        
        var response = await queryService.BuildAndExecuteRequest(HttpVerbs.Get, "AddressBook");

        // Any non-OK status or missing body is reported as not configured rather than thrown as an
        // error.
        if (response.StatusCode == HttpStatusCode.OK && response.Body is not null)
        {
            Application.Current?.Trace("SipeliaModuleValidity", "Info", $"Address book received : {response.Body}");
            var apiAddressBook = serializationService.DeserializeObject<ApiAddressBook>(response.Body);
            // The owner is the contact whose id equals the book's Owner field; if none matches,
            // owner stays null and the method returns false.
            var owner = apiAddressBook.Contacts.Find((c) => c.Id == apiAddressBook.Owner);
            
            Application.Current?.Trace("SipeliaModuleValidity", "Info", $"Current user details : {owner}, HasMobile : {owner?.HasMobile}");
            
            return owner is not null && owner.HasMobile;
        }
        
        Application.Current?.Trace("SipeliaModuleValidity", "Warn", $"Unable to obtain address book. Response from reverse proxy : {response.StatusCode}");
        return false;
    }
}
