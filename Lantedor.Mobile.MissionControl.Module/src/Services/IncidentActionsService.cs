/*
 * Builds the list of incident commands shown to the user and carries them out. GetActions pairs
 * each action with a background handler and a can-execute check. Each check uses the logged-in
 * user's id, the user's privileges and the incident's owner, state and recipient mode. Handlers
 * either send an incident command at once or first open a picker, dialog or page to collect a
 * value. States are loaded once into a shared cache that GetActions and the change-state handler
 * both read.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.MissionControl.Models.Commands;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.MissionControl.Pages.Views;
using Lantedor.Mobile.MissionControl.Services.Api;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.EntityBrowser;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Resources;
using Lantedor.Workspace.Attributes;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Lantedor.Mobile.MissionControl.Services.IncidentPrivilegeIds;

namespace Lantedor.Mobile.MissionControl.Services;

/// <summary>
/// Privilege identifiers used by the incident actions.
/// </summary>
internal static class IncidentPrivilegeIds
{
  /// <summary>
  /// Each identifier is checked through the claims service's privilege check and is also listed in
  /// the PrivilegeUsage attribute on the service below.
  /// </summary>
  public const string ReleaseOwnership = "{802E26D5-DB95-404B-B569-B5F61DF2E9E6}";
  public const string TakeOwnership = "{F0BDEB0B-4696-4655-97D2-6368B45899FA}";
  public const string ChangePriority = "{FBD95F37-5D3A-47F4-8576-D021A48F3E4C}";
  public const string TransferIncident = "{9C8615FB-B61C-4E6A-820F-45A516CDC6DA}";
  public const string ForwardIncident = "{4C1A653E-6B9B-448F-97AE-767D030EB0DF}";
}

/// <summary>
/// Represents the service that handles incident actions
/// </summary>
[PrivilegeUsage(
  ReleaseOwnership,
  TakeOwnership,
  ChangePriority,
  TransferIncident,
  ForwardIncident)]
public sealed class IncidentActionsService : IIncidentActionsService
{
  private readonly INavigationService _navigationService;
  private readonly IMCIncidentApiService _mcApiService;
  private readonly IIncidentPriorityService _incidentPriorityService;
  private readonly IIncidentStateService _incidentStateService;

  private readonly IUserIdentityClaimsService _userIdentityClaimsService;
  private readonly IValueSelectionService _valueSelectionService;
  private readonly IPageDialogService _pageDialogService;
  private readonly IAvailableFeaturesService _availableFeaturesService;
  private readonly IMCIncidentApiService _incidentApiService;

  /// <summary>
  /// Holds every state and is filled on first use by GetActions or GetAvailableStates. It is then
  /// reused for the life of this instance; the place-on-hold check and the change-state handler
  /// look up the current state in it.
  /// </summary>
  private ISet<State> _states;
  /// <summary>
  /// Can be null; the ownership checks compare it directly with the nullable owner id.
  /// </summary>
  private Guid? LoggedUser => _userIdentityClaimsService.UserId;

  private bool IsPrivilegeGranted(string id) => _userIdentityClaimsService.HasPrivilege(id);

  /// <summary>
  /// True when the logged-in user is the owner, or when the user holds the release privilege and
  /// the incident has any owner.
  /// </summary>
  private bool CanReleaseOwnershipFromOwner(Guid? owner)
  {
    return LoggedUser == owner
      || (IsPrivilegeGranted(ReleaseOwnership) && owner.HasValue);
  }

  private bool CanReleaseOwnershipFromMyself(Guid? owner)
  {
    return LoggedUser == owner;
  }

  /// <summary>
  /// Needs the release privilege and an owner who is not the logged-in user, so this path never
  /// applies to the user's own incidents.
  /// </summary>
  private bool CanForceReleaseOwnershipFromOtherOwner(Guid? owner)
  {
    return IsPrivilegeGranted(ReleaseOwnership) && owner.HasValue && LoggedUser != owner;
  }

  /// <summary>
  /// Needs both the release and take privileges and an owner other than the logged-in user; unowned
  /// incidents go through CanTakeOwnershipFromNobody instead.
  /// </summary>
  private bool CanTakeOwnershipFromOwner(Guid? owner)
  {
    return IsPrivilegeGranted(ReleaseOwnership) && IsPrivilegeGranted(TakeOwnership) && owner.HasValue && LoggedUser != owner;
  }

  private bool CanTakeOwnershipFromNobody(Guid? owner)
  {
    return IsPrivilegeGranted(TakeOwnership) && !owner.HasValue;
  }

  /// <summary>
  /// Needs the take privilege and an incident that is unowned or owned by the logged-in user. An
  /// incident owned by someone else stays locked even when the privilege is held.
  /// </summary>
  private bool CanChangeState(IncidentItem incident)
  {
    return IsPrivilegeGranted(TakeOwnership) && (!incident.OwnerId.HasValue || incident.OwnerId == LoggedUser);
  }

  /// <summary>
  /// Initializes an instance of the incident actions service.
  /// </summary>
  public IncidentActionsService(
    INavigationService navigationService,
    IMCIncidentApiService mcApiService,
    IUserIdentityClaimsService userIdentityClaimsService,
    IValueSelectionService valueSelectionService,
    IPageDialogService pageDialogService,
    IIncidentPriorityService incidentPriorityService,
    IIncidentStateService incidentStateService,
    IAvailableFeaturesService availableFeaturesService,
    IMCIncidentApiService incidentApiService)
  {
    _navigationService = navigationService;
    _mcApiService = mcApiService;
    _userIdentityClaimsService = userIdentityClaimsService;
    _valueSelectionService = valueSelectionService;
    _pageDialogService = pageDialogService;
    _incidentPriorityService = incidentPriorityService;
    _incidentStateService = incidentStateService;
    _availableFeaturesService = availableFeaturesService;
    _incidentApiService = incidentApiService;
  }

  /// <summary>
  /// Returns the cached states minus those the server disables for this incident. If the feature is
  /// unavailable or no disabled states are reported, it returns the shared cached set itself.
  /// Otherwise it builds a new set and leaves the cache as it is; for example, cached {A, B, C}
  /// with B disabled yields {A, C}.
  /// </summary>
  private async Task<ISet<State>> GetAvailableStates(Guid incidentId)
  {
    if (_states == null)
      _states = await _incidentStateService.GetStatesAsync();

    if (!await _availableFeaturesService.IsFeatureAvailableAsync(Enums.WapiFeaturesFlags.PossibleStateTransitionsQuery))
      return _states;

    var incident = await _incidentApiService.GetIncident(incidentId);

    if (incident.DisabledStates == null)
      return _states;

    var toRemove = _states.Where(state => incident.DisabledStates.Contains(state.Id)).ToList();

    return _states.Except(toRemove).ToHashSet();
  }

  /// <summary>
  /// Returns the collection of commands associated with an incident
  /// </summary>
  /// <param name="incident">The incident for which to get the commands</param>
  public async Task<IList<ExtendedCommand>> GetActions(IncidentItem incident)
  {
    // The place-on-hold check reads _states synchronously, so the cache must be filled before the
    // commands are returned.
    if (_states == null)
      _states = await _incidentStateService.GetStatesAsync();

    // Execute delegates start their handler without awaiting it and trace any exception instead of
    // passing it on. Can-execute delegates read the captured incident each time they run. Place on
    // hold needs change-state rights and Parked among the outgoing states of the current state,
    // which must be in the cache.
    var actions = new List<ExtendedCommand>()
    {
      new ExtendedCommand(nameof(ResourcesKeys.STE_LABEL_RELEASE_OWNERSHIP),
          () => OnReleaseOwnershipExecutedAsync(incident).OnException(exc => Application.Current.Trace("On Release ownsership threw an exception", exc)).FireAndForget(),
          () => CanForceReleaseOwnershipFromOtherOwner(incident.OwnerId)
              || CanReleaseOwnershipFromMyself(incident.OwnerId)
              || CanReleaseOwnershipFromOwner(incident.OwnerId)),

      new ExtendedCommand(nameof(ResourcesKeys.STE_LABEL_TAKE_OWNERSHIP),
          () => OnChangeOwnershipExecutedAsync(incident).OnException(exc => Application.Current.Trace("On Change ownership threw an exception", exc)).FireAndForget(),
          () => CanTakeOwnershipFromOwner(incident.OwnerId) || CanTakeOwnershipFromNobody(incident.OwnerId)),

      new ExtendedCommand(nameof(ResourcesKeys.STE_LABEL_CHANGE_STATE),
          () => OnChangeStateExecutedAsync(incident).OnException(exc => Application.Current.Trace("On Change state threw an exception", exc)).FireAndForget(),
          () => CanChangeState(incident)),

      new ExtendedCommand(nameof(ResourcesKeys.STE_LABEL_PLACE_ON_HOLD),
          () => OnPlaceOnHoldExecutedAsync(incident).OnException(exc => Application.Current.Trace("On Place on hold threw an exception", exc)).FireAndForget(),
          () => CanChangeState(incident) && _states.First(s => s.Id == incident.StateId).OutgoingStateIds.Any(s => s == StateGuids.Parked)),

      new ExtendedCommand(nameof(ResourcesKeys.STE_LABEL_CHANGE_PRIORITY),
          () => OnChangePriorityExecutedAsync(incident).OnException(exc => Application.Current.Trace("On Change priority threw an exception", exc)).FireAndForget(),
          () => IsPrivilegeGranted(ChangePriority)),

      new ExtendedCommand(nameof(ResourcesKeys.STE_LABEL_FORWARD),
          () => OnForwardExecutedAsync(incident).OnException(exc => Application.Current.Trace("On Forward incident threw an exception", exc)).FireAndForget(),
          () => CanForward(incident)),

      new ExtendedCommand(nameof(ResourcesKeys.STE_LABEL_TRANSFER),
          () => OnTransferExecutedAsync(incident).OnException(exc => Application.Current.Trace("On Forward incident threw an exception", exc)).FireAndForget(),
          () => CanTransfer(incident))
    };

    return actions;
  }

  /// <summary>
  /// Only opens the place-on-hold page with the incident id; no command is sent here.
  /// </summary>
  private async Task OnPlaceOnHoldExecutedAsync(IncidentItem incident)
  {
    await _navigationService.NavigateAsync(PlaceOnHoldPage.PageId, new PlaceOnHoldParameters(incident.Id));
  }

  /// <summary>
  /// Lets the user pick a single user or user group, hiding offline entities and the current
  /// recipients, then sends the picked ids. Nothing is sent when the page returns no result or no
  /// entity list.
  /// </summary>
  private async Task OnTransferExecutedAsync(IncidentItem incident)
  {
    HashSet<string> entityTypes = new()
    {
        "UserGroups",
        "Users"
    };

    EntityBrowserSelectionParameters parameters = new()
    {
      SelectionMode = SelectionModeEnum.SingleSelection,
      AllowedSelection = AllowedSelectionEnum.Default,
      PageTitle = ResourcesProvider.GetString(nameof(ResourcesKeys.STE_SELECT_ENTITY)),
      ShowOfflineEntities = false,
      SelectedEntityTypes = entityTypes,
      DefaultEntityTypes = entityTypes,
      ExcludedEntities = incident.RecipientIds,
    };

    var results = (await _navigationService.NavigateAsyncWithResult<EntityBrowserSelectionResults>(Lantedor.Mobile.Windows.Controls.Pages.Pages.EntityBrowserSelection.Id, parameters)).Result;

    if (results?.Entities != null)
      await _mcApiService.SendIncidentCommand(new TransferIncidentCommand(incident.Id, results.Entities.Select(e => e.Id).ToHashSet()));
  }

  /// <summary>
  /// Same picker setup as transfer; only the command sent differs.
  /// </summary>
  private async Task OnForwardExecutedAsync(IncidentItem incident)
  {
    HashSet<string> entityTypes = new()
    {
        "UserGroups",
        "Users"
    };

    EntityBrowserSelectionParameters parameters = new()
    {
      SelectionMode = SelectionModeEnum.SingleSelection,
      AllowedSelection = AllowedSelectionEnum.Default,
      PageTitle = ResourcesProvider.GetString(nameof(ResourcesKeys.STE_SELECT_ENTITY)),
      ShowOfflineEntities = false,
      SelectedEntityTypes = entityTypes,
      DefaultEntityTypes = entityTypes,
      ExcludedEntities = incident.RecipientIds,
    };

    var results = (await _navigationService.NavigateAsyncWithResult<EntityBrowserSelectionResults>(Lantedor.Mobile.Windows.Controls.Pages.Pages.EntityBrowserSelection.Id, parameters)).Result;

    if (results?.Entities != null)
      await _mcApiService.SendIncidentCommand(new ForwardIncidentCommand(incident.Id, results.Entities.Select(e => e.Id).ToHashSet()));
  }

  private async Task OnChangePriorityExecutedAsync(IncidentItem incident)
  {
    // The picker shows names, so the selection is matched back by name and the first priority with
    // that name is used.
    var priorities = await _incidentPriorityService.GetPriorities();

    await _valueSelectionService.WithValueSelectionFactory<string>(builder => builder
        .SelectFrom(priorities.Select(s => s.Name).ToList())
        .WithInitialSelection(incident.PriorityName))
        .RunWithResult(async selection =>
        {
          var selectedPriority = priorities.FirstOrDefault(p => p.Name == selection);

          // No match, or the current priority's name, sends nothing, so keeping the initial
          // selection does nothing.
          if (selectedPriority != null && selectedPriority.Name != incident.PriorityName)
          {
            await _mcApiService.SendIncidentCommand(new ChangePriorityCommand(incident.Id, selectedPriority.Id));
          }
        });
  }

  private async Task OnChangeStateExecutedAsync(IncidentItem incident)
  {
    // Options come from the per-incident filtered set, while the current state and its outgoing
    // ids come from the full cache.
    var availableStates = await GetAvailableStates(incident.Id);

    State current = _states.FirstOrDefault(s => s.Id == incident.StateId);

    // Because && binds tighter than ||, the list keeps the current state plus its outgoing states
    // other than Parked. For example, current A with outgoing {B, Parked} offers A and B.
    await _valueSelectionService.WithValueSelectionFactory<string>(builder => builder
           .SelectFrom(availableStates
             .Where(s => s.Id == current.Id || current.OutgoingStateIds.Contains(s.Id) && s.Id != StateGuids.Parked)
             .Select(s => s.Name).ToList())
           .WithInitialSelection(incident.StateName))
           .RunWithResult(async selection =>
           {
             var selectedState = availableStates.FirstOrDefault(s => s.Name == selection);

             if (selectedState != null && selectedState.Id != incident.StateId)
             {
               // Closing asks for yes/no confirmation first; answering no returns without sending.
               if (selectedState.Id == StateGuids.Closed
                  && !await _pageDialogService.DisplayAlertAsync("", ResourcesProvider.GetString(nameof(ResourcesKeys.STE_MESSAGE_INFO_CLOSE_INCIDENT_CONFIRMATION)), ResourcesProvider.GetString(nameof(ResourcesKeys.STR_YES)), ResourcesProvider.GetString(nameof(ResourcesKeys.STR_NO))))
                 return;

               await _mcApiService.SendIncidentCommand(new ChangeStateCommand(incident.Id, selectedState.Id));
             }

           });
  }

  /// <summary>
  /// Both ownership handlers send one command carrying only the incident id.
  /// </summary>
  private async Task OnReleaseOwnershipExecutedAsync(IncidentItem incident)
  {
    await _mcApiService.SendIncidentCommand(new ReleaseOwnershipCommand(incident.Id));
  }

  private async Task OnChangeOwnershipExecutedAsync(IncidentItem incident)
  {
    await _mcApiService.SendIncidentCommand(new TakeOwnershipCommand(incident.Id));
  }

  /// <summary>
  /// Blocked for incidents addressed to everyone; otherwise only the forward privilege is needed,
  /// with no ownership condition.
  /// </summary>
  private bool CanForward(IncidentItem incident)
  {
    return incident.RecipientMode != Enums.RecipientsMode.Everyone && IsPrivilegeGranted(ForwardIncident);
  }

  /// <summary>
  /// Needs a non-everyone recipient mode and the transfer privilege. Unowned incidents or the
  /// user's own then pass; someone else's pass only with the release privilege and supervisors
  /// mode. For example, someone else's incident in supervisors mode with both privileges gives
  /// true, and any other mode gives false.
  /// </summary>
  private bool CanTransfer(IncidentItem incident)
  {
    if (incident.RecipientMode == Enums.RecipientsMode.Everyone) return false;
    if (!IsPrivilegeGranted(TransferIncident)) return false;

    var transferOwnedIncidents = IsPrivilegeGranted(ReleaseOwnership);

    if (!incident.OwnerId.HasValue || incident.OwnerId == LoggedUser) return true;

    if (transferOwnedIncidents && incident.RecipientMode == Enums.RecipientsMode.Supervisors) return true;

    return false;
  }
}
