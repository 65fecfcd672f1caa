/*
 * Fetches all incident categories through the query service's FetchAllAsync, using a v2 categories
 * URL with limit 99.
 */
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Services.Api
{
    internal sealed class IncidentCategoryApiService : IIncidentCategoryApiService
    {
        private const string V2Endpoint = "v2/Categories";

        private readonly IMissionControlQueryService _query;

        public IncidentCategoryApiService(IMissionControlQueryServiceFactory queryServiceFactory)
        {
            _query = queryServiceFactory.CreateService<IncidentCategoryApiService>();
        }

        public Task<IList<Category>> GetCategories()
        {
            return _query.FetchAllAsync<Category>($"{V2Endpoint}?limit={99}");
        }
    }
}
