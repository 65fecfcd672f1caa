using System.Net;
using System.Threading.Tasks;

using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Workspace.Services;

using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.AlprImageManager.Helpers;

internal static class ModuleHelper
{
    /// <summary>
    ///     Check if the user configured the module to be able to fetch API data
    ///     when making a request on a parking API
    /// </summary>
    /// <param name="queryService">SDK service used to make parking API requests</param>
    /// <returns>True if api requests works; otherwise, False</returns>
    public static async Task<bool> IsUserConfigureToRequestParkingData(IRestQueryService queryService)
    {
        Application.Current.Trace("AlprImageManagerModuleValidity", "Info",
                                  "Fetching parking apis to make sure module is properly configured.");

        var response = await queryService.BuildAndExecuteRequest(HttpVerbs.Get, $"/");

        return response.StatusCode is HttpStatusCode.OK;
    }
}
