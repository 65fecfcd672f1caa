/*
 * Fetches the list of incident categories asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Services.Api
{
    public interface IIncidentCategoryApiService
    {
        Task<IList<Category>> GetCategories();
    }
}
