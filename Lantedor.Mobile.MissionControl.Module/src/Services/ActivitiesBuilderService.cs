/*
 * Turns incident events into activity items for an incident's activity list. Build switches on
 * each event's type and resolves the ids the event carries into names, using the shared cache, the
 * workspace client and the incident, state, priority, type, procedure and event services. It
 * returns a typed ActivityItem, or null when the event should not be shown. BuildAsync runs Build
 * over a sequence and keeps only the non-null results, and BuildLatestActivityForIncidentAsync
 * requests an incident's events one at a time until one of them builds into an item. Entities, the
 * state set and the priority list are all read through one cache keyed by Guid, and the
 * isSingleItem flag is passed through every builder to choose padding.
 */
using Lantedor.Mobile.Core.Cache;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.MissionControl.Enums;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.MissionControl.Services.Api;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;
using Microsoft.Maui;

namespace Lantedor.Mobile.MissionControl.Services
{
    /// <summary>
    /// Handles the creation of activities related to incidents
    /// </summary>
    public sealed class ActivitiesBuilderService : IActivitiesBuilderService
    {
        /// <summary>
        /// Workspace client used to fetch entities by id; every call here asks only for the Name
        /// property.
        /// </summary>
        private readonly IWorkspaceSecurityCenterClient _client;
        private readonly IIncidentStateService _statesService;
        /// <summary>
        /// Shared cache keyed by Guid that holds entities under their own ids, plus the state set
        /// and priority list under StatesCacheKey and PriorityCacheKey.
        /// </summary>
        private readonly ICache _cache;
        private readonly IIncidentPriorityService _prioritiesService;
        private readonly IIncidentProceduresService _incidentProceduresService;
        private readonly IMCIncidentApiService _incidentService;
        private readonly IIncidentEventsService _incidentEventsService;
        private readonly IIncidentTypeApiService _incidentTypeApiService;
        private readonly ILogger _logger;

        /// <summary>
        /// Fixed cache keys for the state set and the priority list; they live in the same Guid key
        /// space as the cached entity ids.
        /// </summary>
        internal static readonly Guid StatesCacheKey = Guid.Parse("21e53846-0403-4a5a-a7f3-969d45119652");
        internal static readonly Guid PriorityCacheKey = Guid.Parse("93163129-9d08-4f90-9c8e-bae5f2d6969d");

        /// <summary>
        /// Uniform padding applied on all four sides of items built for a list; single items use
        /// _noPadding instead, as chosen in Build.
        /// </summary>
        private const int _itemPadding = 8;
        private const int _noPadding = 0;
        /// <summary>
        /// Instigator id that Build compares against, showing a fixed resource string instead of
        /// the looked-up entity name.
        /// </summary>
        private readonly Guid _systemUserId = Guid.Parse("00000000-0000-0000-0000-000000000000");

        /// <summary>
        /// Instantiate a new <see cref="ActivitiesBuilderService"/> class
        /// </summary>
        public ActivitiesBuilderService(IWorkspaceSecurityCenterClient client, IIncidentStateService stateService, ICache cache, IIncidentPriorityService incidentPriorityService, IIncidentProceduresService incidentProceduresService, IMCIncidentApiService incidentService,  IIncidentEventsService incidentEventsService, IIncidentTypeApiService incidentTypeApiService, ILogger<ActivitiesBuilderService> logger)
        {
            _client = client;
            _statesService = stateService;
            _cache = cache;
            _prioritiesService = incidentPriorityService;
            _incidentProceduresService = incidentProceduresService;
            _incidentService = incidentService;
            _incidentEventsService = incidentEventsService;
            _incidentTypeApiService = incidentTypeApiService;
            _logger = logger;
        }

        ///<inheritdoc/>
        public async Task<ActivityItem> BuildLatestActivityForIncidentAsync(Guid incidentId)
        {
            // Offset of the next event to request; each request asks for exactly one event, and
            // the offset advances after every call.
            int offset = 0;
            ActivityItem latestActivity;
            bool done;
            do
            {
                (bool more, IList<IncidentEvent>? events) = await _incidentEventsService.GetEvents(incidentId, offset++, 1);
                //If null, the request failed and we just exit
                if (events == null)
                {
                    _logger.LogError("Request to retrieve Incident events failed for incident with id {incidentId}", incidentId);
                    return null;
                }

                // BuildAsync returns an empty list when the single event is filtered out, for
                // example an unhandled type, no resolvable linked incident, or an empty
                // description that matches the last description change. FirstOrDefault then gives
                // null and the loop tries the next offset.
                latestActivity = (await BuildAsync(events, true))?.FirstOrDefault();
                
                // Stops on the first event that builds into an item or when a request returns no
                // events. Example: if offsets 0 and 1 build to nothing and offset 2 is a Created
                // event, three requests are made and the Created item is returned; if the events
                // run out first, null is returned.
                done = latestActivity != null || events.Count == 0;
            }while (!done);

            return latestActivity;
        }
        
        ///<inheritdoc/>
        public async Task<IEnumerable<ActivityItem>> BuildAsync(IEnumerable<IncidentEvent> incidentEvents, bool isSingleItem = false)
        {
            // Events are built one after another in input order, and events Build turns into null
            // are dropped, so the result can be shorter than the input or empty.
            List<ActivityItem> activityItems = [];
            foreach (IncidentEvent ev in incidentEvents)
            {
                if ((await Build(ev, isSingleItem)) is { } activityItem) 
                { 
                    activityItems.Add(activityItem);
                }
            }

            return activityItems;
        }

        /// <summary>
        /// Build the activity item from the <see cref="IncidentEvent"/>
        /// </summary>
        /// <param name="incidentEvent">The event to get details from</param>
        private async Task<ActivityItem> Build(IncidentEvent incidentEvent, bool isSingleItem = false)
        {
            // Handle instigator name. Fetch the entity from the PSIM; instigatorName is empty if it cannot be resolved - let the switch decide what to display.
            IEntity? instigator = await _cache.GetOrCreateAsync(incidentEvent.InstigatorId, () => _client.GetEntityAsync<IEntity>(incidentEvent.InstigatorId, "Name"));
            // The instigator is looked up through the cache before the _systemUserId check, so
            // even that id goes through a lookup. Any other instigator that cannot be resolved is
            // shown with the unknown resource string.
            string instigatorName = incidentEvent.InstigatorId == _systemUserId 
                ? ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_SYSTEMCONFIG")
                : instigator is { Name: var name } ? name : ResourcesProvider.GetString("STR_UNKNOWN");
            
            //Create the paddings information based on whether it is a single item
            Thickness paddings = new Thickness(isSingleItem ? _noPadding : _itemPadding);
            // Stays null for unhandled event types and for cases that decide the event should not
            // be shown; BuildAsync drops these null results.
            ActivityItem? activityItem = null;
            switch (incidentEvent.Type)
            {
                case IncidentEventType.Created:
                    activityItem = new ActivityItem(ActivityType.IncidentCreated, incidentEvent.ProcessTimeUtc, instigatorName, string.Empty, paddings, isSingleItem);
                    break;
                case IncidentEventType.CommentAdded:
                case IncidentEventType.CommentChanged:
                case IncidentEventType.CommentDeleted:
                    activityItem = HandleCommentEvent(incidentEvent, instigatorName, paddings, isSingleItem);
                    break;
                case IncidentEventType.StateChanged:
                    // The state set is loaded through the cache under StatesCacheKey and matched
                    // by StateId; there is no fallback string, so an unmatched state gives a null
                    // value.
                    ISet<State> states = await _cache.GetOrCreateAsync(StatesCacheKey, _statesService.GetStatesAsync);
                    activityItem = new ActivityItem(ActivityType.StateChanged, incidentEvent.ProcessTimeUtc, instigatorName, states.FirstOrDefault(s => s.Id == (incidentEvent as StateChangedEvent)!.StateId)?.Name, paddings, isSingleItem);
                    break;
                case IncidentEventType.PriorityChanged:
                    // Unlike the state case, a missing list or an unmatched priority falls back to
                    // the unknown resource string.
                    IList<Priority> priorities = await _cache.GetOrCreateAsync(PriorityCacheKey, _prioritiesService.GetPriorities);
                    activityItem = new ActivityItem(ActivityType.PriorityChanged, incidentEvent.ProcessTimeUtc, instigatorName, priorities?.FirstOrDefault(p => p.Id == (incidentEvent as PriorityChangedEvent)!.PriorityId)?.Name ?? ResourcesProvider.GetString("STR_UNKNOWN"), paddings, isSingleItem);
                    break;
                case IncidentEventType.OwnershipChanged:
                    OwnershipChangedEvent? ownershipChangedEvent = incidentEvent as OwnershipChangedEvent;
                    string ownerName;
                    // An ownership change with no owner is shown with an empty name, while an
                    // owner id that cannot be resolved is shown with the unknown string.
                    if (ownershipChangedEvent?.Owner.HasValue == true)
                    {
                        IEntity? owner = await _cache.GetOrCreateAsync(ownershipChangedEvent.Owner.Value, () => _client.GetEntityAsync<IEntity>(ownershipChangedEvent.Owner.Value, "Name"));
                        ownerName = owner?.Name ?? ResourcesProvider.GetString("STR_UNKNOWN");
                    }
                    else
                    {
                        ownerName = "";
                    }
                    activityItem = new ActivityItem(ActivityType.OwnershipChanged, ownershipChangedEvent.ProcessTimeUtc, instigatorName, ownerName, paddings, isSingleItem);
                    break;

                case IncidentEventType.RecipientsAltered:
                    RecipientAlteredEvent alteredEvent = incidentEvent as RecipientAlteredEvent;
                    List<string> recipientsNames = [];
                    // Added recipients are resolved one at a time; an unresolved one still adds
                    // the unknown string, so every added id gets one name.
                    foreach (Guid recipientId in alteredEvent.AddedRecipients)
                    {
                        IEntity? recipient = await _cache.GetOrCreateAsync(recipientId, () => _client.GetEntityAsync<IEntity>(recipientId, "Name"));
                        recipientsNames.Add(recipient != null ? recipient.Name : ResourcesProvider.GetString("STR_UNKNOWN"));
                    }

                    // With no added recipients, the instigator's name is used instead. Example:
                    // two recipients resolving to A and B give A,B, while an empty list gives the
                    // instigator name.
                    string alteredRecipientsNames = recipientsNames.Count == 0 ? instigatorName : string.Join(",", recipientsNames);
                    activityItem = new RecipientAlteredActivityItem(ActivityType.ReceipientsAltered, incidentEvent.ProcessTimeUtc, instigatorName, alteredRecipientsNames, alteredEvent.AlterationType, paddings, isSingleItem);

                    break;
                case IncidentEventType.DescriptionChanged:
                    activityItem = await HandleDescriptionChangedEventAsync(incidentEvent, instigatorName, paddings, isSingleItem);
                    break;
                case IncidentEventType.NoteAdded:
                    // Display text, payload and payload format are handed to the item as they are,
                    // without any lookup.
                    NoteAddedEvent? noteAddedEvent = (incidentEvent as NoteAddedEvent)!;
                    activityItem = new NoteAddedActivityItem(ActivityType.NoteAdded, incidentEvent.ProcessTimeUtc, instigatorName, noteAddedEvent.DisplayText, noteAddedEvent.Payload, noteAddedEvent.PayloadFormat, paddings, isSingleItem);
                    
                    break;
                case IncidentEventType.LocationCleared:
                    activityItem = new ActivityItem(ActivityType.LocationCleared, incidentEvent.ProcessTimeUtc, instigatorName, string.Empty, paddings, isSingleItem);
                    break;
                case IncidentEventType.ProcedureStepAnswered:
                    activityItem = await HandleProcedureStepAnsweredEventAsync(incidentEvent, instigatorName, paddings, isSingleItem);
                    break;
                case IncidentEventType.ExternalIdChanged:
                    activityItem = await HandleExternalIdChangedEventAsync(incidentEvent, instigatorName, paddings, isSingleItem);
                    break;
                case IncidentEventType.IncidentTypeChanged:
                    TypeChangedEvent? typeChangedEvent = incidentEvent as TypeChangedEvent;
                    // If the type service returns no type, activityItem stays null and the event
                    // is dropped instead of being shown with an unknown name.
                    IncidentType? incidentType = await _incidentTypeApiService.GetIncidentType(typeChangedEvent!.IncidentTypeId);
                    activityItem = incidentType is null ? null : new ActivityItem(ActivityType.TypeChanged, typeChangedEvent.ProcessTimeUtc, instigatorName, incidentType!.Name, paddings, isSingleItem);
                    break;
                case IncidentEventType.DisabledStatesChanged:
                    activityItem = await HandleDisabledStatesEventAsync(incidentEvent, instigatorName, paddings, isSingleItem);
                    break;
                case IncidentEventType.LocationChanged:
                    LocationChangedEvent? locationChanged = incidentEvent as LocationChangedEvent;
                    IEntity? incidentEntity = null;
                    // The location entity is looked up only when the location carries an entity
                    // id; without an id, or when the lookup fails, the unknown string is shown.
                    if (locationChanged?.Location?.EntityId != null)
                    {
                        incidentEntity = await _cache.GetOrCreateAsync(locationChanged.Location.EntityId!.Value, () => _client.GetEntityAsync<IEntity>(locationChanged.Location.EntityId!.Value, "Name"));
                    }

                    string? entityName = incidentEntity is not null ? incidentEntity.Name : ResourcesProvider.GetString("STR_UNKNOWN");
                    
                    // A geocoordinate is built only when IsGeoCoordinated is true, and then
                    // Latitude and Longitude are read as non-null.
                    activityItem = new LocationChangedActivityItem(ActivityType.LocationChanged, 
                        incidentEvent.ProcessTimeUtc, 
                        instigatorName,
                        entityName,
                        locationChanged?.Location?.IsGeoCoordinated == true ? new Lantedor.Client.GeoCoordinate(locationChanged.Location.Latitude!.Value, locationChanged.Location.Longitude!.Value) : null,
                        paddings,
                        isSingleItem);
                    break;
                case IncidentEventType.Linked:
                    LinkedEvent? linkedEvent = incidentEvent as LinkedEvent;
                    List<string> linkedIncidentIds = [];
                    // Linked incidents are fetched one after another; ids whose incident cannot be
                    // fetched are skipped, and only the display ids of found incidents are kept.
                    foreach (Guid id in linkedEvent!.LinkedIncidentIds)
                    {
                        Incident? incident = await _incidentService.GetIncident(id);
                        if (incident is not null)
                        {
                            linkedIncidentIds.Add(incident.DisplayId);
                        }
                    }

                    // If no linked incident resolves, the break leaves activityItem null and the
                    // event is not shown. Example: ids x and y, where only y resolves to display
                    // id 42, give the value 42 and a count of 1.
                    if (linkedIncidentIds.Count() == 0)
                    {
                        break;
                    }

                    activityItem = new LinkedOrUnlinkedActivityItem(ActivityType.Linked, incidentEvent.ProcessTimeUtc, instigatorName, string.Join(",", linkedIncidentIds), linkedIncidentIds.Count(), paddings, isSingleItem);
                    break;
                case IncidentEventType.Unlinked:
                    UnlinkedEvent? unlinkedEvent = incidentEvent as UnlinkedEvent;
                    // Unlinked incidents are fetched concurrently through Task.WhenAll, which
                    // keeps results in input order; incidents that come back null are filtered
                    // out. Unlike Linked, an empty result still yields an item with an empty value
                    // and a count of 0.
                    IEnumerable<string> ids = (await Task.WhenAll(unlinkedEvent!.UnlinkedIncidentIds.Select(_incidentService.GetIncident).Where(task=> task !=null)))
                                                .Where(inc => inc is not null)
                                                .Select(inc => inc.DisplayId);
                    activityItem = new LinkedOrUnlinkedActivityItem(ActivityType.Unlinked, incidentEvent.ProcessTimeUtc, instigatorName, string.Join(",", ids), ids.Count(), paddings, isSingleItem);
                    break;
                case IncidentEventType.ExternalEventAggregated:
                    activityItem = await HandleExternalEventAggregatedAsync(incidentEvent, isSingleItem, activityItem, instigatorName, paddings);
                    break;
                default:
                    break;
            }
            
            return activityItem;
        }

        /// <summary>
        /// Builds the aggregated external event item. The source entity name falls back to the
        /// unknown string, and a missing or unresolved triggering entity becomes an empty string.
        /// </summary>
        private async Task<ActivityItem> HandleExternalEventAggregatedAsync(IncidentEvent incidentEvent, bool isSingleItem, ActivityItem? activityItem, string instigatorName, Thickness paddings)
        {
            ExternalEventAggregatedEvent? externalEventAggregated = incidentEvent as ExternalEventAggregatedEvent;

            Guid sourceEntityId = externalEventAggregated!.SourceEntity;
            IEntity? sourceEntity = await _cache.GetOrCreateAsync(sourceEntityId, () => _client.GetEntityAsync<IEntity>(sourceEntityId, "Name"));
            string? sourceName = sourceEntity != null ? sourceEntity.Name : ResourcesProvider.GetString("STR_UNKNOWN");

            // The triggering entity is optional and is looked up only when the event carries a
            // value for it.
            IEntity? triggeringEntity = externalEventAggregated.TriggeringEntity.HasValue
                ? await _cache.GetOrCreateAsync(externalEventAggregated.TriggeringEntity.Value, () => _client.GetEntityAsync<IEntity>(externalEventAggregated.TriggeringEntity.Value, "Name"))
                : null;
            string triggeringName = triggeringEntity != null ? triggeringEntity.Name : string.Empty;

            activityItem = new ExternalEventAggregatedActivityItem(ActivityType.ExternalEventAggregated,
                incidentEvent.ProcessTimeUtc,
                instigatorName,
                externalEventAggregated.PublicTypeName,
                triggeringName,
                sourceName,
                paddings,
                isSingleItem);
            return activityItem;
        }

        /// <summary>
        /// Builds the description item; a non-empty description is returned straight away.
        /// </summary>
        private async Task<ActivityItem> HandleDescriptionChangedEventAsync(IncidentEvent incidentEvent, string instigatorName, Thickness padding, bool isSingleItem)
        {
            var descriptionChangedEvent = incidentEvent as DescriptionChangedEvent;

            ActivityItem? activityItem = new ActivityItem(ActivityType.DescriptionChanged, incidentEvent.ProcessTimeUtc, 
                instigatorName, descriptionChangedEvent!.Description, padding, isSingleItem, true);

            if (!string.IsNullOrEmpty(activityItem.Value))
                return activityItem;

            // For an empty description, all description change events of the incident are fetched.
            // The event is hidden only when its process time equals that of the last event in the
            // returned list. Example: changes at 10:00 with text A and at 10:05 with empty text,
            // in that order, make the 10:05 event match the last one, so it is dropped; an empty
            // change followed by a later one is kept.
            List<IncidentEvent> descriptionChangedEvents = (await _incidentEventsService.GetEvents(incidentEvent.IncidentId, IncidentEventType.DescriptionChanged)).ToList();

            IncidentEvent lastEvent = descriptionChangedEvents.Last();
            return lastEvent.ProcessTimeUtc == incidentEvent.ProcessTimeUtc ? null : activityItem;
        }

        /// <summary>
        /// Follows the same rule as the description case: a non-empty external id is returned
        /// straight away.
        /// </summary>
        private async Task<ActivityItem> HandleExternalIdChangedEventAsync(IncidentEvent incidentEvent, string instigatorName, Thickness padding, bool isSingleItem)
        {
            var externalIdChangedEvent = incidentEvent as ExternalIdChangedEvent;

            ActivityItem? activityItem = new ActivityItem(ActivityType.ExternalIdChanged, incidentEvent.ProcessTimeUtc,
                instigatorName, externalIdChangedEvent!.ExternalId, padding, isSingleItem, false);

            if (!string.IsNullOrEmpty(activityItem.Value))
               return activityItem;

            // An empty external id is hidden only when its process time equals that of the last
            // external id change the service returns.
            List<IncidentEvent> externalIdChangedEvents = (await _incidentEventsService.GetEvents(incidentEvent.IncidentId, IncidentEventType.ExternalIdChanged)).ToList();

            IncidentEvent lastEvent = externalIdChangedEvents.Last();
            return lastEvent.ProcessTimeUtc == incidentEvent.ProcessTimeUtc ? null : activityItem;
        }

        private async Task<ActivityItem> HandleDisabledStatesEventAsync(IncidentEvent incidentEvent, string instigatorName, Thickness padding, bool isSingleItem)
        {
            // An event of any other runtime type yields null, so nothing is shown for it.
            if (incidentEvent is not DisabledStatesChangedEvent disabledStateEvent)
            {
                return null;
            }

            ISet<State> states = await _cache.GetOrCreateAsync(StatesCacheKey, _statesService.GetStatesAsync);
            // Only ids present in the cached state set are named, and ids not in the set are left
            // out. The names are joined with commas in the set's enumeration order, not the
            // event's.
            List<string> disabledStates = states.Where(state => disabledStateEvent.DisabledStates.Contains(state.Id)).Select(state => state.Name).ToList();
            string? stateNames = disabledStates.Count == 0 ? string.Empty : string.Join(",", disabledStates);
            return new ActivityItem(ActivityType.DisabledStatesChanged, incidentEvent.ProcessTimeUtc, instigatorName, stateNames, padding, isSingleItem, false);
        }

        /// <summary>
        /// Builds the procedure step item. It finds the answered step first in the incident's
        /// current procedure, and failing that in procedures of earlier incident types, then names
        /// the chosen option and the next step.
        /// </summary>
        private async Task<ActivityItem> HandleProcedureStepAnsweredEventAsync(IncidentEvent incidentEvent, string instigatorName, Thickness padding, bool isSingleItem)
        {
            ProcedureStepAnsweredEvent? procedureStepAnsweredEvent = incidentEvent as ProcedureStepAnsweredEvent;
            // The incident is fetched to learn its current procedure and type; if it cannot be
            // fetched, the method returns null.
            Incident? incident = await _incidentService.GetIncident(procedureStepAnsweredEvent!.IncidentId);
            if (incident is not null)
            {
                List<ProcedureStep> steps = new();
                ProcedureStep? lastStep = null;
                // The current procedure is read only when both its id and revision are known, and
                // its steps are kept only if the answered step is among them.
                if (incident.ProcedureId is not null && incident.ProcedureRevision is not null)
                {
                    Procedure? procedure = await _incidentProceduresService.Get(incident.ProcedureId.Value, incident.ProcedureRevision.Value);
                    if (procedure?.Steps is not null && procedure.Steps.Any())
                    {
                        lastStep = procedure.Steps.FirstOrDefault(step => step.Id == procedureStepAnsweredEvent.StepId);
                        if (lastStep is not null)
                        {
                            steps.AddRange(procedure.Steps);
                        }
                    }
                }

                if (lastStep is null)
                {
                    // The type change history is read only when the current procedure did not hold
                    // the step. Example: an incident moved from type T1 to T2, with the step
                    // answered under T1's procedure. T2's procedure lacks the step, T1 is checked
                    // because it differs from the current type, and the step is found there.
                    IEnumerable<TypeChangedEvent> eventsOfType = (await _incidentEventsService.GetEvents(incident.Id, IncidentEventType.IncidentTypeChanged)).Cast<TypeChangedEvent>();
                    if (eventsOfType is not null && eventsOfType.Any())
                    {
                        // Fallback for a step answered under an earlier incident type: each past
                        // type other than the current one is checked for a procedure holding the
                        // step. The loop does not stop at the first match, so lastStep ends as the
                        // match from the last type checked whose procedure holds the step. Steps
                        // from every matching procedure are appended, and the next step is looked
                        // up across all of them.
                        foreach (TypeChangedEvent eventOfType in eventsOfType.Where(typeEvent => typeEvent.IncidentTypeId != incident.TypeId))
                        {
                            IncidentType? type = await _incidentTypeApiService.GetIncidentType(eventOfType!.IncidentTypeId);
                            if (type is not null && type.ProcedureId is not null && type.ProcedureRevision is not null)
                            {
                                Procedure? typeProcedure = await _incidentProceduresService.Get(type!.ProcedureId.Value, type.ProcedureRevision.Value);
                                if (typeProcedure?.Steps is not null && typeProcedure.Steps.Any())
                                {
                                    ProcedureStep? foundStep = typeProcedure.Steps.FirstOrDefault(step => step.Id == procedureStepAnsweredEvent.StepId);
                                    if (foundStep is not null)
                                    {
                                        lastStep = foundStep;
                                        steps.AddRange(typeProcedure.Steps);
                                    }
                                }
                            }
                        }
                    }
                }

                if (lastStep is not null)
                {
                    // The next step is searched across every collected step list, and the option
                    // only within the answered step's options. Either can be missing, in which
                    // case its name is passed as null.
                    var nextStep = steps.FirstOrDefault(step => step.Id == procedureStepAnsweredEvent.NextStepId);
                    var selectedOption = lastStep.Options?.FirstOrDefault(option => option.Id == procedureStepAnsweredEvent.OptionId);
                    var activityItem = new ProcedureStepAnsweredActivityItem(ActivityType.ProcedureStepAnswered, incidentEvent.ProcessTimeUtc, 
                        instigatorName,
                        procedureStepAnsweredEvent.ActionType,
                        selectedOption?.Name,
                        procedureStepAnsweredEvent.Comment,
                        lastStep.Name,
                        nextStep?.Name,
                        padding,
                        isSingleItem);

                    return activityItem;
                }
            }

            // Reached when the incident is missing or the answered step was found in no procedure,
            // so the event is not shown.
            return null;
        }

        /// <summary>
        /// Handles the comment events and builds the appropriate Activity Item
        /// </summary>
        private ActivityItem HandleCommentEvent(IncidentEvent ev, string userName, Thickness padding, bool isSingleItem)
        {
            ActivityItem? activityItem = null;
            // Each comment event keeps its CommentId. Added and changed events carry the comment
            // text, while deleted events carry an empty text.
            switch (ev.Type)
            {
                case IncidentEventType.CommentAdded:
                    var commentAddedEvent = ev as CommentAddedEvent;
                    activityItem = new CommentActivityItem(commentAddedEvent.CommentId,
                        ActivityType.CommentAdded,
                        ev.ProcessTimeUtc,
                        userName,
                        commentAddedEvent.Comment,
                        padding, isSingleItem);
                    break;
                case IncidentEventType.CommentChanged:
                    var commentChangedEvent = ev as CommentChangedEvent;
                    activityItem = new CommentActivityItem(commentChangedEvent.CommentId,
                        ActivityType.CommentChanged,
                        ev.ProcessTimeUtc,
                        userName,
                        commentChangedEvent.Comment,
                        padding, isSingleItem);
                    break;
                case IncidentEventType.CommentDeleted:
                    var commentDeletedEvent = ev as CommentDeletedEvent;
                    activityItem = new CommentActivityItem(commentDeletedEvent.CommentId,
                        ActivityType.CommentDeleted,
                        ev.ProcessTimeUtc,
                        userName,
                        string.Empty,
                        padding, isSingleItem);

                    break;
                // Any other event type leaves activityItem null.
                default:
                    break;
            }
            
            return activityItem;
        }
    }
}
