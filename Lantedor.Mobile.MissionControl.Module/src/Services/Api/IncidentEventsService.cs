/*
 * Reads an incident's event history from the v2 incident events endpoint through a query service
 * built by the factory. The single-type GetEvents pages through every event of one type, while the
 * offset overload fetches one page of mixed event types for incremental loading. Before the first
 * page request, the supported type list is extended once with document events when the features
 * service reports them available, and that list then drives every later page query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.MissionControl.Extension;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.MissionControl.Models.Events;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Mobile.MissionControl.Services.Api;

internal sealed class IncidentEventsService : IIncidentEventsService
{
    private readonly IAvailableFeaturesService _availableFeaturesService;
    private readonly IMissionControlQueryService _query;
    /// <summary>
    /// Set after the first feature check, so the document types are appended only once per instance
    /// and the check's outcome holds for the instance's lifetime.
    /// </summary>
    private bool _areEventTypesSet;
    private const string V2Endpoint = "v2/Incidents/{0}/Events";

    /// <summary>
    /// Sent as the eventTypes filter by the paged GetEvents, joined as comma-separated integer enum
    /// values; SetSupportedEventTypesAsync may append two more.
    /// </summary>
    private readonly List<IncidentEventType> _supportedEventTypes =
    [
        IncidentEventType.Created, IncidentEventType.StateChanged, IncidentEventType.PriorityChanged,
        IncidentEventType.OwnershipChanged, IncidentEventType.CommentAdded, IncidentEventType.CommentChanged,
        IncidentEventType.CommentDeleted, IncidentEventType.RecipientsAltered, IncidentEventType.NoteAdded,
        IncidentEventType.DescriptionChanged, IncidentEventType.ProcedureStepAnswered,
        IncidentEventType.ExternalEventAggregated, IncidentEventType.ExternalIdChanged, IncidentEventType.LocationChanged,
        IncidentEventType.IncidentTypeChanged, IncidentEventType.DisabledStatesChanged, IncidentEventType.LocationCleared,
        IncidentEventType.Linked, IncidentEventType.Unlinked
    ];
   
    public IncidentEventsService(
        IAvailableFeaturesService availableFeaturesService,
        IMissionControlQueryServiceFactory queryServiceFactory)
    {
        _availableFeaturesService = availableFeaturesService;
        _query = queryServiceFactory.CreateService<IncidentEventsService>();
    }
    
    public async Task<IEnumerable<IncidentEvent>> GetEvents(Guid incidentId, IncidentEventType type)
    {
        // Only four types map to a concrete event class; each fetches every page filtered to that
        // type's integer value, and any other type yields an empty list without a request.
        switch (type)
        {
            case IncidentEventType.StateChanged:
                return await _query.FetchAllAsync<StateChangedEvent>($"{string.Format(V2Endpoint, incidentId)}?limit={MissionControlQueryService.Limit}&eventTypes={(int)type}");
            case IncidentEventType.DescriptionChanged:
                return await _query.FetchAllAsync<DescriptionChangedEvent>($"{string.Format(V2Endpoint, incidentId)}?limit={MissionControlQueryService.Limit}&eventTypes={(int)type}");
            case IncidentEventType.ExternalIdChanged:
                return await _query.FetchAllAsync<ExternalIdChangedEvent>($"{string.Format(V2Endpoint, incidentId)}?limit={MissionControlQueryService.Limit}&eventTypes={(int)type}");
            case IncidentEventType.IncidentTypeChanged:
                return await _query.FetchAllAsync<TypeChangedEvent>($"{string.Format(V2Endpoint, incidentId)}?limit={MissionControlQueryService.Limit}&eventTypes={(int)type}");
            default:
                return new List<IncidentEvent>();
        }
    }
  
    public async Task<(bool done, IList<IncidentEvent> items)> GetEvents(Guid incidentId, int offset, int limit)
    {
        var events = new List<IncidentEvent>();
        // The page size is capped at the query service limit: a limit of 150 downloads 99, and a
        // limit of 20 downloads 20.
        var toDownload = Math.Min(limit, MissionControlQueryService.Limit);
        // Must run before the filter string is built, so that document types are included when
        // available.
        await SetSupportedEventTypesAsync();
        var typesStr = "&eventTypes=" + string.Join(",", _supportedEventTypes.Cast<int>());
     
        // Asks for one item more than will be returned; the extra item only shows whether another
        // page exists.
        var response = await _query.SendRequestAsync("GET", $"{string.Format(V2Endpoint, incidentId)}?limit={toDownload + 1}&offset={offset}{typesStr}");
        // A failed request or an empty body gives done false with a null list, so callers must
        // handle null items.
        if (response?.Body == null) return (false, null);

        var token = JToken.Parse(response.Body);
        var results = (JArray)token["Results"];
        if (results != null)
        foreach (var incidentEventJToken in results)
        {
            // Each element is deserialized on its own with IncidentEventConverter, and elements
            // that come back null are skipped.
            var incidentEvent = JsonConvert.DeserializeObject<IncidentEvent>(incidentEventJToken.ToString(),new IncidentEventConverter());
            if (incidentEvent != null)
            {
                events.Add(incidentEvent);
            }
        }
     
        var done = events.Count <= toDownload;
        return (done, events.Take(toDownload).ToList());
    }
    
    private async Task SetSupportedEventTypesAsync()
    {
        if (_areEventTypesSet) return;
        if (await _availableFeaturesService.IsDocumentFeatureAvailableAsync())
        {
            _supportedEventTypes.Add(IncidentEventType.DocumentAttached);
            _supportedEventTypes.Add(IncidentEventType.DocumentDetached);
        }
        _areEventTypesSet = true;
    }
}
