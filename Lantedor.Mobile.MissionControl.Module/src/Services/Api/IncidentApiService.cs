/*
 * Wraps the incident REST endpoints: paged incident listing with filters, single-incident fetches,
 * command posting, and attached-document upload, update, listing, download and detach. Every
 * request goes through the query service created in the constructor, which sends requests,
 * deserializes bodies and resolves the reverse proxy. Listing first caches the non-closed state
 * ids so the filter string can fall back to them. Document calls choose the v4 or v2 path on each
 * call from a feature flag. Upload and update log and rethrow, while listing, download and detach
 * log and return null or false.
 */
using System.Reactive.Linq;
using Lantedor.Sdk.Rest.Client.Client;
using Microsoft.Extensions.Logging;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.MissionControl.Data;
using Lantedor.Mobile.MissionControl.Enums;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.MissionControl.Models.Commands;
using Newtonsoft.Json;

namespace Lantedor.Mobile.MissionControl.Services.Api
{
    internal sealed class IncidentApiService : IMCIncidentApiService, IDisposable
    {
        /// <summary>
        /// The same boundary string goes to the multipart content builder and to the send call, so
        /// the body and its header agree on where parts split.
        /// </summary>
        private const string UploadBoundary = "---upload-boundary";
        private const string V2Endpoint = "v2/Incidents";
        private const string V4Endpoint = "v4/Incidents";

        private readonly IIncidentStateService _incidentStateService;
        private readonly IAvailableFeaturesService _availableFeaturesService;
        private readonly IMissionControlQueryService _query;
        private readonly ILogger _logger;

        /// <summary>
        /// Ids of every state except Closed, loaded on the first listing and then reused as the
        /// default state filter; null until a load returns a set.
        /// </summary>
        private ISet<Guid>? _availableStateIds;

        public IncidentApiService(
            IIncidentStateService incidentStateService,
            IAvailableFeaturesService availableFeaturesService,
            IMissionControlQueryServiceFactory queryServiceFactory,
            ILogger<IncidentApiService> logger)
        {
            _incidentStateService = incidentStateService;
            _availableFeaturesService = availableFeaturesService;
            _logger = logger;
            _query = queryServiceFactory.CreateService(_logger);
        }

        /// <summary>
        /// Returns one page of incidents plus a flag that is true when the server has nothing
        /// beyond this page.
        /// </summary>
        public async Task<(bool done, IList<Incident> results)> GetIncidents(IncidentRequestArgs incidentRequestArgs)
        {
            // Must run before BuildFilterString, which falls back to the cached state ids when the
            // caller passes no states.
            await SetupAvailableStatesAsync().ConfigureAwait(false);

            var toDownload = Math.Min(incidentRequestArgs.NbIncidentToDownload, 99);
            var filterStr = BuildFilterString(incidentRequestArgs.IncidentFilterData);
            var url = $"{V2Endpoint}?offset={incidentRequestArgs.StartOffset}&limit={toDownload + 1}&isRecipient=True{filterStr}";

            var response = await _query.SendRequestAsync("GET", url, null, incidentRequestArgs.IsSilent);
            var incidentsResults = response?.Body != null
                ? _query.DeserializeObject<ListResult<Incident>>(response.Body)
                : null;
            // A missing response or body leaves this list empty, so the call reports done with no
            // results.
            var incidents = new List<Incident>();

            if (incidentsResults != null)
            {
                incidents = incidentsResults.Results.ToList();
            }
            var done = incidents.Count <= toDownload;
            return (done, incidents.Take(toDownload).ToList());
        }

        public async Task<Incident?> GetIncident(Guid id)
        {
            var url = $"{V2Endpoint}/{id}?isRecipient=True";
            // Sent silently; the result is null when the response or its body is missing.
            var response = await _query.SendRequestAsync("GET", url, null, isSilent: true);
            var incident = response?.Body != null
                ? _query.DeserializeObject<Incident>(response.Body)
                : null;
            return incident;
        }

        /// <summary>
        /// Sends a command to incident
        /// </summary>
        public async Task<Incident?> SendIncidentCommand(SpecificIncidentCommand command)
        {
            // Posts the serialized command to the specific incident's path and returns the
            // incident from the response, or null when there is no body.
            var response = await _query.SendRequestAsync(
                "POST",
                $"{V2Endpoint}/{command.IncidentId}",
                JsonConvert.SerializeObject(command),
                isSilent: false);

            return response?.Body != null ? _query.DeserializeObject<Incident>(response.Body) : null;
        }

        /// <summary>
        /// Sends a command to incident manager
        /// </summary>
        public async Task<Incident?> SendCommand(IMCCommandBase command)
        {
            // Posts to the collection path rather than a per-incident path, returning the response
            // incident or null.
            var response = await _query.SendRequestAsync(
                "POST",
                V2Endpoint,
                JsonConvert.SerializeObject(command),
                isSilent: false);

            return response?.Body != null ? _query.DeserializeObject<Incident>(response.Body) : null;
        }

        public async Task UploadDocumentAsync(Guid incidentId, DocumentUpload document)
        {
            string uri;
            try
            {
                // Upload needs an absolute URI: the reverse proxy base, then the v4 or v2 path,
                // then the incident's Documents collection.
                var proxy = await _query.GetReverseProxyEndpointAsync();
                var endpoint = await GetDocumentEndpoint();
                uri = $"{proxy}/{endpoint}/{incidentId}/Documents";
            }
            catch (Exception e)
            {
                // URI building and sending have separate try blocks so the log shows which stage
                // failed; both rethrow, so the caller still sees the error.
                _logger.LogError(e, "Exception occured creating upload uri");
                throw;
            }

            try
            {
                await SendDocumentAsync(uri, "POST", document);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Exception occured when uploading document");
                throw;
            }
        }

        public async Task UpdateDocumentAsync(Guid documentId, DocumentUpload document)
        {
            string uri;
            try
            {
                var proxy = await _query.GetReverseProxyEndpointAsync();
                var endpoint = await GetDocumentEndpoint();
                // Update addresses the document by its own id under the endpoint, not under an
                // incident, and is sent with PUT instead of POST.
                uri = $"{proxy}/{endpoint}/Documents/{documentId}";
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Exception occured creating update uri");
                throw;
            }

            try
            {
                await SendDocumentAsync(uri, "PUT", document);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Exception occured when modifying document");
                throw;
            }
        }

        public async Task<IList<AttachedDocument>?> GetDocumentsAsync(Guid incidentId)
        {
            try
            {
                // This request uses the normal query path with a relative URL, unlike upload and
                // update, which prefix the reverse proxy.
                var endpoint = await GetDocumentEndpoint();
                var webResponse = await _query.SendRequestAsync(
                    "GET",
                    $"{endpoint}/{incidentId}/Documents",
                    null,
                    isSilent: false);

                if (webResponse != null)
                {
                    // The two endpoints return different shapes: v4 wraps the list in
                    // AttachedDocuments, while v2 returns the bare list.
                    if (endpoint == V4Endpoint)
                    {
                        var attachedDocuments = _query.DeserializeObject<AttachedDocuments>(webResponse.Body);
                        return attachedDocuments.Documents;
                    }
                    else if (endpoint == V2Endpoint)
                    {
                        return _query.DeserializeObject<IList<AttachedDocument>>(webResponse.Body);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so callers get null for an error, a null
                // response, or an endpoint matching neither branch.
                _logger.LogError(e, "Exception occurred while trying to retrieve attached documents for incident {incidentId}", incidentId);
            }

            return null;
        }

        public async Task<byte[]?> GetDocumentAsync(Guid incidentId, Guid documentId, CancellationToken token = default, int? preferredWidth = null, int? preferredHeight = null, bool thumbnailOnly = false)
        {
            Exception? exception;
            try
            {
                // Size and thumbnail parameters are added only when the document feature is
                // available; otherwise the data URL has no query string.
                var parameters = string.Empty;
                if (await _availableFeaturesService.IsDocumentFeatureAvailableAsync().ConfigureAwait(false))
                    parameters = new System.Collections.Specialized.NameValueCollection()
                    {
                        { "preferredWidth", preferredWidth.ToString() },
                        { "preferredHeight", preferredHeight.ToString() },
                        { "thumbnailOnly", thumbnailOnly.ToString() }
                    }.ToQueryString();

                var endpoint = await GetDocumentEndpoint();
                var result = await _query.SendReverseProxyRequestAsync(
                    "GET",
                    $"{endpoint}/{incidentId}/Documents/{documentId}/Data{parameters}",
                    token,
                    isSilent: true);

                // The reverse-proxy call reports failure through a result object, so its Error and
                // any thrown exception both end in the single log call below.
                if (result.IsSuccessful)
                {
                    return result.Value;
                }
                else
                {
                    exception = result.Error;
                }
            }
            catch (Exception e)
            {
                exception = e;
            }

            // A failed result whose Error is null is not logged but still yields null.
            if (exception != null)
            {
                _logger.LogError(exception, "Exception occurred while trying to retrieve attached document {documentId} for incident {incidentId}", documentId, incidentId);
            }

            return null;
        }

        public async Task<bool> DetachDocumentAsync(Guid incidentId, Guid documentId)
        {
            Exception? exception;
            try
            {
                var endpoint = await GetDocumentEndpoint();
                var result = await _query.SendReverseProxyRequestAsync(
                    "DELETE",
                    $"{endpoint}/{incidentId}/Documents/{documentId}",
                    CancellationToken.None,
                    isSilent: false);

                // Returns true only when the delete succeeds; the request cannot be cancelled
                // because no token is passed.
                if (result.IsSuccessful)
                {
                    return true;
                }
                else
                {
                    exception = result.Error;
                }
            }
            catch (System.Exception e)
            {
                exception = e;
            }

            if (exception != null)
            {
                _logger.LogError(exception, "Exception occurred while trying to detach document {documentId} for incident {incidentId}", documentId, incidentId);
            }

            return false;
        }

        /// <summary>
        /// Builds the tail of the listing URL. "&amp;stateIds=" is always present: caller states
        /// win, then the cached non-closed ids, else the value is empty. For example, no caller
        /// states, cached ids S1,S2 and types T1,T2 give
        /// "&amp;stateIds=S1,S2&amp;incidentTypeIds=T1,T2".
        /// </summary>
        private string BuildFilterString(IncidentFilterData? userFilter)
        {
            string incidentFilterStr = string.Empty;
            string states = string.Empty;
            if (userFilter?.States is not null && userFilter.States.Any())
            {
                states = string.Join(",", userFilter.States.Select(state => state.Id));
            }
            else if (_availableStateIds != null)
            {
                states = string.Join(",", _availableStateIds);
            }
            incidentFilterStr += "&stateIds=" + states;

            // With no filter object, only the state part is sent.
            if (userFilter == null)
            {
                return incidentFilterStr;
            }
            // Each remaining filter is added only when it has at least one entry, so an empty list
            // puts no limit on that field.
            if (userFilter.Types is not null && userFilter.Types.Any())
            {
                string typesStr = string.Join(",", userFilter.Types.Select(type => type.Id));
                incidentFilterStr += "&incidentTypeIds=" + typesStr;
            }
            if (userFilter.LocationIds is not null && userFilter.LocationIds.Any())
            {
                string locationsStr = string.Join(",", userFilter.LocationIds);
                incidentFilterStr += "&locationIds=" + locationsStr;
            }
            if (userFilter.OwnerIds is not null && userFilter.OwnerIds.Any())
            {
                string ownersStr = string.Join(",", userFilter.OwnerIds);
                incidentFilterStr += "&ownerIds=" + ownersStr;
            }
            if (userFilter.Priorities is not null && userFilter.Priorities.Any())
            {
                string prioritiesStr = string.Join(",", userFilter.Priorities.Select(priority => priority.Id));
                incidentFilterStr += "&priorityIds=" + prioritiesStr;
            }
            return incidentFilterStr;
        }

        /// <summary>
        /// The body holds the fields from the document's own multipart builder plus a "File" part
        /// carrying the bytes, named from Name and Extension.
        /// </summary>
        private async Task SendDocumentAsync(string uri, string method, DocumentUpload document)
        {
            var content = document.GetContentAsMultipartFormData(UploadBoundary);
            // Both streams are disposed when this method returns, so the send has to be awaited
            // before leaving.
            using var memoryStream = new MemoryStream(document.File);
            using var streamContent = new StreamContent(memoryStream);
            var mediaTypeHeader = GetMediaHeader(document.DocumentType);
            streamContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mediaTypeHeader);

            content.Add(streamContent, "File", document.Name + document.Extension);

            await _query.SendMultipartFormDataAsync(content, uri, method, UploadBoundary);
        }

        /// <summary>
        /// Image always maps to image/jpeg, whatever the bytes are; types other than Image and File
        /// map to an empty string.
        /// </summary>
        private static string GetMediaHeader(MediaType documentType)
        {
            return documentType switch
            {
                MediaType.Image => "image/jpeg",
                MediaType.File => "application/octet-stream",
                _ => string.Empty
            };
        }

        private async Task SetupAvailableStatesAsync()
        {
            // The ??= loads only while the cache is null; if the state service returns null, the
            // cache stays null and the next listing tries again.
            _availableStateIds ??= (await _incidentStateService.GetStatesAsync(state => state.Id != StateGuids.Closed).ConfigureAwait(false))?.Select(s => s.Id).ToHashSet();
        }

        /// <summary>
        /// The flag is checked on every call, so a later operation can switch paths if the
        /// available features change.
        /// </summary>
        private async Task<string> GetDocumentEndpoint()
        {
            if (await _availableFeaturesService.IsFeatureAvailableAsync(WapiFeaturesFlags.IncidentDocuments).ConfigureAwait(false))
            {
                return V4Endpoint;
            }
            return V2Endpoint;
        }

        public void Dispose()
        {
        }
    }
}
