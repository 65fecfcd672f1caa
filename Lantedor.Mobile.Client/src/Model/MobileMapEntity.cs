/*
 * Fetches a map entity's map objects from the REST server and caches each result per query. Both
 * public methods build a query path from the entity Id. They first ask a per-filter relation
 * tracker for a stored collection, and only on a miss download the list, store it in the tracker
 * and return it as interface-typed objects. The download goes through either a web request or an
 * HttpClient request, chosen by the current REST connection, and the body is deserialized as a
 * list of MobileMapObject.
 */
using System.Collections.ObjectModel;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Mobile.Client.Model.Map;
using Lantedor.Mobile.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Client.Model
{
    /// <summary>
    /// Represents a map entity for the Mobile Server.
    /// </summary>
    [EntityType(typeof(IMobileMapEntity), typeof(MobileMapEntity))]
    public class MobileMapEntity : MapEntity, IMobileMapEntity
    {
        const string EntitiesRestPath = "/v2/Entities/";
        const string MapObjectsRestPath = "/mapobjects";
        /// <summary>
        /// Appending a bool yields its string form, so minimize=true produces a query of
        /// "?min=True".
        /// </summary>
        const string MapObjectsMinimizeRestQuery = MapObjectsRestPath + "?min=";
        const string MapObjectsDynamicRestQuery = MapObjectsRestPath + "?dynamic=true";
		/// <summary>
		/// Separator that CreateQueryStringFrom puts between values.
		/// </summary>
		const char CommaValue = ',';

		/// <summary>
		/// Field names written onto each dynamic map object after download.
		/// </summary>
		const string LinkFieldKey = "Link";
		const string TypeFieldKey = "Type";
		/// <summary>
		/// Sent as the Accept header on the HttpClient path only.
		/// </summary>
		const string OctetStreamContentType = "application/octet-stream";

        public MobileMapEntity()
        {
        }

        public MobileMapEntity(Entity source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets the map objects in the current map entity asynchronously.
        /// </summary>
        /// <param name="minimize">Whether or not the response should be minimized to reduce network traffic.</param>
        /// <param name="mapObjectFilter">The list of map object guids to get.</param>
        /// <returns>The list map objects in the server.</returns>
        [FieldValidFlags(4)]
        public async Task<ReadOnlyCollection<IMobileMapObject>> GetMapObjectsAsync(bool minimize, List<Guid> mapObjectFilter)
        {
            // With minimize true this gives "/v2/Entities/{Id}/mapobjects?min=True"; the whole
            // string is also the cache key.
            var filter = $"{EntitiesRestPath}{Id}{MapObjectsMinimizeRestQuery}{minimize}";
            // A null filter omits the guids parameter, while an empty list still appends "guids="
            // with no values.
            if (mapObjectFilter != null)
                filter += "&" + CreateQueryStringFrom(mapObjectFilter.Select(guid => guid.ToString()), "guids");
            // Each distinct filter string gets its own tracker, so a different guid order or
            // minimize flag is cached separately.
            var tracker = GetFilterRelation(filter);
            var result = await tracker.GetValueAsync().ConfigureAwait(false);
			// A stored value means the server is not contacted again for this filter.
			if (result != null)
            {
                return new ReadOnlyCollection<IMobileMapObject>(result.Cast<IMobileMapObject>().ToList());
            }

            // Wrapped as MobileMapObject so the concrete collection can be stored; callers receive
            // a new interface-typed copy.
            result = new ReadOnlyCollection<MobileMapObject>(await GetMobileMapObjectsAsync(filter));
            await tracker.SetValueAsync(result).ConfigureAwait(false);
            return new ReadOnlyCollection<IMobileMapObject>(result.Cast<IMobileMapObject>().ToList());
        }

        /// <summary>
        /// Gets the dynamic map objects (only currently logged users) in the current map entity asynchronously.
        /// </summary>
        /// <param name="entityTypes">The entity types list to filter off. If null, will retrieve Users and Alarms.</param>
        /// <returns>The list map objects in the server.</returns>
        public async Task<ReadOnlyCollection<IMobileMapObject>> GetDynamicMapObjectsAsync(List<string> entityTypes = null)
        {
            var filter = $"{EntitiesRestPath}{Id}{MapObjectsDynamicRestQuery}";

			if (entityTypes != null)
			{
				// A null list leaves the entitytypes parameter off the query.
				filter += "&" + CreateQueryStringFrom(entityTypes, "entitytypes");
			}

			var tracker = GetFilterRelation(filter);
            var result = await tracker.GetValueAsync().ConfigureAwait(false);
			if (result != null)
			{
				return new ReadOnlyCollection<IMobileMapObject>(result.Cast<IMobileMapObject>().ToList());
			}

            var tmpList = await GetMobileMapObjectsAsync(filter);
            foreach (var elem in tmpList)
            {
                // Every downloaded object is given its own guid as Link and MobileUser as Type,
                // whatever entity types were asked for.
                elem.SetFieldValue(LinkFieldKey, elem.GuidValue);
                elem.SetFieldValue(TypeFieldKey, EntityTypeId.MobileUser);
            }

            result = new ReadOnlyCollection<MobileMapObject>(tmpList);
            // The stamped objects are what gets cached, so later cache hits return them already
            // stamped.
            await tracker.SetValueAsync(result).ConfigureAwait(false);
            return new ReadOnlyCollection<IMobileMapObject>(result.Cast<IMobileMapObject>().ToList());
        }

        private Task<List<MobileMapObject>> GetMobileMapObjectsAsync(string uri)
        {
            // Picks the transport per call from the current REST connection.
            return ShouldUseWebRequests() ?  GetMapObjectsFromWebRequestAsync(uri) : GetMapObjectsFromHttpClientAsync(uri);
        }

        private bool ShouldUseWebRequests()
        {
            var restConnection = Client.Rest as IMobileRestConnection;
            // Connections that do not implement IMobileRestConnection always use the HttpClient
            // path.
            return restConnection != null && restConnection.ShouldForceWebRequests;
        }

        private async Task<List<MobileMapObject>> GetMapObjectsFromWebRequestAsync(string uri)
        {
            var literalWebRequest = await Client.Rest.BuildRequestAsync(uri, GetMethod, null, null, null);
            // A response that is not an HttpWebResponse with status OK falls through to the empty
            // list below.
            if (await literalWebRequest.GetResponseAsync() is HttpWebResponse webResponse
                && webResponse.StatusCode == HttpStatusCode.OK)
            {
                await using (var responseStream = webResponse.GetResponseStream())
                {
                    return await ListFieldObjectSerializer.DeserializeListAsync<MobileMapObject>(responseStream);
                }
            }
            return new List<MobileMapObject>();
        }

        private async Task<List<MobileMapObject>> GetMapObjectsFromHttpClientAsync(string uri)
        {
            using (var request = await Client.Rest.BuildHttpRequestAsync(uri, GetMethod, null, r => r.Headers.Accept.ParseAdd(OctetStreamContentType)))
            using (var response = await Client.Rest.SendHttpRequestAsync(request))
            await using (var responseStream = await response.Content.ReadAsStreamAsync())
            {
                return await ListFieldObjectSerializer.DeserializeListAsync<MobileMapObject>(responseStream);
            }
        }

        /// <summary>
        /// For values "a" and "b" with name "guids" this returns "guids=a,b"; no values give
        /// "guids=".
        /// </summary>
        private string CreateQueryStringFrom(IEnumerable<string> queryValues, string queryName)
		{
			var filter = new StringBuilder();
			foreach (string guid in queryValues)
			{
				if (filter.Length > 0)
				{
					filter.Append(CommaValue);
				}

				filter.Append(guid);
			}

			return $"{queryName}={filter}";
		}

		/// <summary>
		/// Evaluates to "GET", the method string both request builders take.
		/// </summary>
		static readonly string GetMethod = HttpMethod.Get.ToString();


        private RelationReadOnlyTracker<ReadOnlyCollection<MobileMapObject>> GetFilterRelation(string filter)
        {
            // The factory passed to GetRelation builds a tracker bound to this entity and filter.
            return GetRelation(filter, () => new RelationReadOnlyTracker<ReadOnlyCollection<MobileMapObject>>(this, filter));
        }
    }
}
