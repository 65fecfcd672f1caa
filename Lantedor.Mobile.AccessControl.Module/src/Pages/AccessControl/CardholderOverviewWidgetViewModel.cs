/*
 * View model for a cardholder overview widget that adds access-rule handling on top of a shared
 * cardholder base class. The constructor sets permission flags from privileges and feature flags
 * and builds two commands. SetManagedItem lets the base load the cardholder, then subscribes to
 * access-rule relation changes in the entity cache; Destroy later releases that subscription
 * through its handle. Rule entities from CardholderItem are kept in _accessRuleEntities and shown,
 * sorted, in AccessRules. The edit command opens a multi-select picker, and SaveAccessRulesAsync
 * links or unlinks the cardholder on each changed rule, sends one update, then reloads and
 * refreshes the list.
 */
using CommunityToolkit.Diagnostics;
using Lantedor.Client;
using Lantedor.Client.Enums;
using Lantedor.Mobile.AccessControl.Converters;
using Lantedor.Mobile.AccessControl.Data;
using Lantedor.Mobile.AccessControl.Pages.AccessControl.Templates;
using Lantedor.Mobile.AccessControl.Services;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Interfaces.Data;
using static Lantedor.Mobile.Interfaces.Pages;
using ListContentPage = Lantedor.Mobile.Interfaces.Pages.ListContentPage;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Queries;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Queries;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

/// <summary>
/// Allow to interact with cardholder.
/// </summary>
[PrivilegeUsage(
"{dcf2d1d1-5c2a-4fec-abb2-2b0a16c9b165}",
"{30b467a6-696a-4753-bfee-078561c1e2ff}",
"{db9d9c99-f571-4202-b768-d5585b6e1614}",
"2cb1308f-1e15-4a5d-897f-876004020366",
"b50a0b91-eddd-4c60-8725-744c304210b5",
"a7bb370f-431b-4137-9000-b1bf9b1cf09e")]
public sealed class CardholderOverviewWidgetViewModel : CardholderOverviewWidgetViewModelBase<CardholderItem>
{
    /// <summary>
    /// Given to the picker so that rules this getter reports as mandatory for the cardholder are
    /// shown but cannot be changed.
    /// </summary>
    private readonly CardholderMandatoryAccessRulesGetter _cardholderMandatoryAccessRulesGetter;
    /// <summary>
    /// Used to move the access-rule list refresh onto the main thread when a cache notification
    /// arrives.
    /// </summary>
    private readonly IThreadService _threadService;

    /// <summary>
    /// Item template given to the list page that OnShowAccessRulesCommandExecuteAsync opens.
    /// </summary>
    private readonly DataTemplate _cardholderUsersTemplate = new AccessRuleItemValueSelectionTemplate();
    /// <summary>
    /// Query filter that requests only the Id field. UpdateRuleAsync uses it to fetch a rule's
    /// linked cardholders.
    /// </summary>
    private readonly IQueryFilter _idFieldOnlyQueryFilter = new QueryFilter("Id");
    /// <summary>
    /// Set by SetManagedItem from the access-rule subscription and passed to ClearAllDetectionAsync
    /// in Destroy.
    /// </summary>
    private Guid _accessRulesMonitorHandle;

    /// <summary>
    /// Raw rule entities from the last refresh. SaveAccessRulesAsync compares a picker result
    /// against them to tell whether anything changed.
    /// </summary>
    private ObservableCollection<IEntity> _accessRuleEntities = new();
    /// <summary>
    /// Backing list for AccessRules. The constructor hooks OnAccessRulesCollectionChanged onto this
    /// initial instance.
    /// </summary>
    private ObservableRangeCollection<AccessRuleItem> _accessRules = new();

    /// <summary>
    /// Initializes a new instance of the <see cref="CardholderOverviewWidgetViewModel"/> class.
    /// </summary>
    public CardholderOverviewWidgetViewModel(
        IWorkspaceSecurityCenterClient scClient,
        IPageDialogService pageDialogService,
        IExecutionScopeService executionScopeService,
        IExternalModuleActionService<DrawerContext> externalModuleActionService,
        ILogger<CardholderOverviewWidgetViewModel> logger,
        IEntityGetter entityGetter,
        IEntityUpdater entityUpdater,
        IValueSelectionService valueSelectionService,
        INavigationService navigationService,
        IPictureService pictureService,
        IToastMessageService toastMessageService,
        IImageProcessingService imageProcessingService,
        IResourcesProviderService resourcesProviderService,
        IUserIdentityClaimsService claimsService,
        IFeatureFlagService featureFlagService,
        ICommandBuilder commandBuilder,
        IPartitionManagerService partitionManagerService,
        CardholderMandatoryAccessRulesGetter cardholderMandatoryAccessRulesGetter,
        CardholderMandatoryPartitionsGetter cardholderMandatoryPartitionsGetter,
        IThreadService threadService)
        : base(
            scClient,
            pageDialogService,
            executionScopeService,
            externalModuleActionService,
            logger,
            entityGetter,
            entityUpdater,
            valueSelectionService,
            navigationService,
            pictureService,
            toastMessageService,
            imageProcessingService,
            resourcesProviderService,
            claimsService,
            commandBuilder,
            partitionManagerService,
            cardholderMandatoryPartitionsGetter)
    {
        // The base constructor does not receive these two dependencies, so this class stores them
        // itself.
        _cardholderMandatoryAccessRulesGetter = cardholderMandatoryAccessRulesGetter;
        _threadService = threadService;

        // The feature flag is read once here, so a flag change takes effect only for view models
        // created afterwards.
        IsCardholdersAccessRulesFeatureEnabled = featureFlagService.IsFlagEnabled(FeatureFlags.CardholdersAccessRules);
        CanChangePicture = claimsService.HasPrivilege("a7bb370f-431b-4137-9000-b1bf9b1cf09e");
        CanSeeAccessRules = claimsService.HasPrivilege("{dcf2d1d1-5c2a-4fec-abb2-2b0a16c9b165}");
        // Assigning rules needs both the feature flag and the privilege. Seeing rules needs only
        // the privilege.
        CanAssignAccessRules = IsCardholdersAccessRulesFeatureEnabled && claimsService.HasPrivilege("{30b467a6-696a-4753-bfee-078561c1e2ff}");
        // CanSeeCredentials and CanSeeGroups come from the base class and are read at this point.
        // The panel shows if any of the three is allowed.
        CanSeeAccessRights = CanSeeAccessRules || CanSeeCredentials || CanSeeGroups;

        // Partitions
        CanSeePartitions = claimsService.HasPrivilege("{db9d9c99-f571-4202-b768-d5585b6e1614}") &&
            featureFlagService.IsFlagEnabled(FeatureFlags.CardholdersPartitions);

        // Each partition flag needs its own privilege and the shared partitions feature flag.
        CanAddPartitions = claimsService.HasPrivilege("2cb1308f-1e15-4a5d-897f-876004020366") &&
            featureFlagService.IsFlagEnabled(FeatureFlags.CardholdersPartitions);

        CanRemovePartitions = claimsService.HasPrivilege("b50a0b91-eddd-4c60-8725-744c304210b5") &&
            featureFlagService.IsFlagEnabled(FeatureFlags.CardholdersPartitions);

        // The command observes the AccessRules property, and OnAccessRulesCollectionChanged raises
        // that property whenever the list changes. Its can-execute check is therefore re-run after
        // each refresh, so HasAccessRules can enable it even when the feature flag is off.
        ShowAccessRulesCommand = CreateCommandThatObserveAndChangeIsBusy(
            commandBuilder
            .ThatObservesProperty(() => AccessRules),
            OnShowAccessRulesCommandExecuteAsync,
            () => IsCardholdersAccessRulesFeatureEnabled || HasAccessRules);

        // Only the CanAssignAccessRules flag gates this command, and that flag is fixed at
        // construction.
        EditAccessRulesCommand = CreateCommandThatObserveAndChangeIsBusy(
            OnEditAccessRulesCommandExecuteAsync,
            () => CanAssignAccessRules);

        // Turns item-level changes into property notifications for AccessRules and HasAccessRules.
        // Destroy removes this handler.
        AccessRules.CollectionChanged += OnAccessRulesCollectionChanged;
    }

    /// <summary>
    /// Gets a list of access rules assigned to the selected cardholder.
    /// </summary>
    public ObservableRangeCollection<AccessRuleItem> AccessRules
    {
        get => _accessRules;
        set => SetProperty(ref _accessRules, value);
    }

    /// <summary>
    /// Gets whether the cardholder has access rules.
    /// </summary>
    public bool HasAccessRules => AccessRules.Any();

    /// <summary>
    /// Gets whether the user can see (retrieve) access rules.
    /// </summary>
    public bool CanSeeAccessRules { get; }

    /// <summary>
    /// Gets whether the user can assign access rules.
    /// </summary>
    public bool CanAssignAccessRules { get; }

    /// <summary>
    /// Gets whether the cardholder access rights panel should be shown.
    /// </summary>
    public bool CanSeeAccessRights { get; }

    /// <summary>
    /// Whether the user can see (retrieve) the cardholder partitions.
    /// </summary>
    public override bool CanSeePartitions { get; }

    /// <summary>
    /// Whether the user can add partitions to partition view.
    /// </summary>
    public override bool CanAddPartitions { get; }

    /// <summary>
    /// Whether the user can remove partitions from the partition view.
    /// </summary>
    public override bool CanRemovePartitions { get; }

    /// <summary>
    /// Whether the user can change the picture of the cardholder.
    /// </summary>
    public override bool CanChangePicture { get; }

    /// <summary>
    /// Whether the Cardholder's access rules feature is enabled.
    /// </summary>
    public bool IsCardholdersAccessRulesFeatureEnabled { get; }

    /// <summary>
    /// Gets the command to show cardholder access rules.
    /// </summary>
    public IAsyncCommand ShowAccessRulesCommand { get; }

    /// <summary>
    /// Gets the command to edit cardholder access rules.
    /// </summary>
    public IAsyncCommand EditAccessRulesCommand { get; }

    /// <inheritdoc/>
    public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
    {
        // Guard.IsNotNull throws ArgumentNullException when no context is attached, before any
        // loading starts.
        Guard.IsNotNull(Context);

        // The subscription below reads CardholderItem, so it runs only after the base call has
        // finished handling the new item.
        await base.SetManagedItem(managedItem, entitiesPrivileges);

        // The handle is overwritten on each call. Destroy clears only the most recent one.
        _accessRulesMonitorHandle = await SubscribeToAccessRulesChangesAsync(Context, CardholderItem);
    }

    /// <inheritdoc/>
    protected override Task<ObservableCollection<IEntity>> GetCredentialsAsync()
        => CardholderItem.GetCredentialsAsync();

    /// <inheritdoc />
    protected override Task<ObservableCollection<IEntity>> GetAccessRulesAsync()
        => CardholderItem.GetAccessRulesAsync();

    /// <inheritdoc />
    protected override Task<ObservableCollection<IEntity>> GetGroupsAsync()
         => CardholderItem.GetGroupsAsync();

    /// <inheritdoc/>
    protected override Task<ObservableCollection<IEntity>> GetPartitionsAsync()
        => CardholderItem.GetPartitionsAsync();

    /// <inheritdoc/>
    protected override Task GetSpecificInfo()
    {
        // This is the class's own part of the details load, and it only refreshes access rules.
        return RefreshAccessRulesAsync();
    }

    private async Task RefreshAccessRulesAsync()
    {
        // Without the privilege, the method returns early. The list and the stored entities are
        // left as they were, which means empty unless filled earlier.
        if (!CanSeeAccessRules)
        {
            return;
        }

        // Stored so that SaveAccessRulesAsync can tell an unchanged selection from a real edit.
        _accessRuleEntities = await GetAccessRulesAsync();

        // The existing contents are replaced with new items. For example, fetched rules named
        // "Lobby", "Annex" and "Dock" appear as Annex, Dock, Lobby.
        AccessRules.ReplaceRange(
            _accessRuleEntities
            .Select(accessPoint => new AccessRuleItem(accessPoint))
            .OrderBy(entityItem => entityItem.DisplayName));
    }

    /// <summary>
    /// Starts monitoring cardholder access rule changes using entity cache and returns the request handle to be cleaned-up later.
    /// </summary>
    private Task<Guid> SubscribeToAccessRulesChangesAsync(IWidgetViewContext context, ICardholderItem cardholderItem)
        => SubscribeToAccessRuleChangesInternalAsync(context, (ICardholderEntity)cardholderItem.Entity);

    /// <inheritdoc/>
    protected override Task<Guid> SubscribeToCredentialChangesAsync(IWidgetViewContext context, ICardholderItem cardholderItem)
        => SubscribeToCredentialChangesInternalAsync(context, (ICardholderEntity)cardholderItem.Entity);

    /// <inheritdoc />
    protected override Task<Guid> SubscribeToAccessStatusChangesAsync(IWidgetViewContext context, ICardholderItem cardholderItem)
        => SubscribeToAccessStatusChangesInternalAsync(context, (ICardholderEntity)cardholderItem.Entity);

    /// <inheritdoc/>
    protected override void ResetDetailsData()
    {
        // The base class clears its own details first, and then the access-rule list is emptied
        // too.
        base.ResetDetailsData();
        AccessRules.Clear();
    }

    /// <summary>
    /// Handles any add, remove or replace in AccessRules.
    /// </summary>
    private void OnAccessRulesCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Raising AccessRules lets ShowAccessRulesCommand re-check whether it can run, because it
        // observes that property.
        RaisePropertyChanged(nameof(AccessRules));
        RaisePropertyChanged(nameof(HasAccessRules));
    }

    private async Task OnShowAccessRulesCommandExecuteAsync()
    {
        // The read-only wrapper reflects later changes to AccessRules. The list page therefore
        // updates after an edit and refresh without being reopened.
        ReadOnlyObservableCollection<AccessRuleItem> accessRulesReadOnly = new(AccessRules);

        // An edit button is offered only if the feature is on, the user may assign rules and the
        // cardholder is not federated. Otherwise ToolbarItems is null.
        ListContentParameters parameters = new(accessRulesReadOnly, ResourcesProviderService.GetString("STE_LABEL_ACCESS_RULES"))
        {
            ItemTemplate = _cardholderUsersTemplate,
            ToolbarItems = IsCardholdersAccessRulesFeatureEnabled &&
                CanAssignAccessRules &&
                !CardholderItem.IsFederated
                ? [
                    new()
                    {
                        // The toolbar button runs the same edit command as the widget.
                        Command = EditAccessRulesCommand,
                        CommandParameter = CardholderItem,
                        IconImageSource = new FontImageSource
                        {
                            Glyph = Icons.ACCESS_RULES_CONTROL.GetIcon(isTabletMode: true),
                            FontFamily = "GenFont",
                            Color = ThemeService.GetColor("Accent"),
                        },
                    },
                ]
                : null,
        };

        // The list page receives the wrapped rules, the label, the template and any toolbar items.
        await NavigationService.NavigateAsync(ListContentPage.Id, parameters);
    }

    private Task<Guid> SubscribeToAccessRuleChangesInternalAsync(IWidgetViewContext context, ICardholderEntity cardholderEntity)
    {
        // Changes are detected by comparing the cardholder's rule relation, fetched with only the
        // Id field, and the callback runs on each modification. The returned task yields the
        // handle that Destroy later clears.
        return context.EntityCache.DetectRelationChangeAsync(
            () => cardholderEntity.GetAccessPointRulesAsync(new QueryFilter("Id")),
            comparer: null,
            toBeCalledOnModify: (_, _) => OnAccessRulesChangedAsync());

        async Task OnAccessRulesChangedAsync()
        {
            // The reload starts before the destroyed check, so a new cardholder state is already
            // being fetched when the toast appears.
            Task reloadTask = cardholderEntity.ReloadAsync();

            // After destruction, no toast is shown and the list is not touched.
            if (IsDestroyed || reloadTask is null)
            {
                return;
            }

            // The user is told about the change before the reload finishes.
            ToastMessageService.DisplayShortToast(ResourcesProviderService.GetString("STE_MESSAGE_INFO_ACCESS_RULES_WERE_CHANGED"));

            // ConfigureAwait(false) lets the code that follows run off the captured context.
            await reloadTask.ConfigureAwait(false);

            // The widget may have been destroyed while the reload was running, so this is checked
            // again.
            if (IsDestroyed)
            {
                return;
            }

            // The notification arrives off the main thread; the bound list is refreshed on it.
            await _threadService.InvokeOnMainThreadAsync(RefreshAccessRulesAsync);
        }
    }

    private Task<Guid> SubscribeToCredentialChangesInternalAsync(IWidgetViewContext context, ICardholderEntity cardholderEntity)
    {
        // Works like the access-rule subscription, but watches the cardholder's credential
        // relation.
        return context.EntityCache.DetectRelationChangeAsync(
            () => cardholderEntity.GetCredentialsAsync(new QueryFilter("Id")),
            comparer: null,
            toBeCalledOnModify: (_, _) => OnCredentialsChanged());

        // Skips everything once the widget is destroyed. Otherwise it shows a toast, reloads the
        // cardholder and then calls the base RefreshCredentialsAsync unless the widget was
        // destroyed meanwhile.
        Task OnCredentialsChanged()
        {
            if (IsDestroyed)
            {
                return Task.CompletedTask;
            }

            ToastMessageService.DisplayShortToast(ResourcesProviderService.GetString("STE_MESSAGE_INFO_CREDENTIALS_WERE_CHANGED"));
            return cardholderEntity.ReloadAsync()
                .ContinueWith(_ => IsDestroyed ? Task.CompletedTask : RefreshCredentialsAsync());
        }
    }

    private Task<Guid> SubscribeToAccessStatusChangesInternalAsync(IWidgetViewContext context, ICardholderEntity cardholderEntity)
    {
        // Watches the AccessStatus field and only reloads the cardholder on change. Unlike the
        // relation watchers, it shows no toast and refreshes nothing here.
        return context.EntityCache.DetectFieldChangeAsync(
            () => cardholderEntity.AccessStatus,
            (_, _, _) => cardholderEntity.ReloadAsync());
    }

    private async Task<IEnumerable<AccessRuleItem>> GetAllAccessRulesAsync(CancellationToken token)
    {
        // The query asks for rule type, default flag, description and deletability and sorts by
        // name ascending. It excludes federated rules and rules hidden from the UI.
        AccessPointRuleQuery query = new()
        {
            Fields =
            {
                "AccessPointRuleType",
                "DefaultRule",
                "Description",
                "IsDeletable",
            },
            NameOrder = "Ascending",
            FederatedState = "Off",
            DisplayHiddenFromUI = false,
        };

        // The cancellation token from the picker is passed on to the query.
        var allAccessRules = await EntityGetter.GetEntitiesAsync<IAccessPointRuleEntity>(query, token);

        // Default rules are removed on the client, so they never appear in the picker. ToList runs
        // the mapping and filter once, here.
        return allAccessRules.Select(entity => new AccessRuleItem(entity))
            .Where(accessRule => !accessRule.IsDefaultRule)
            .ToList();
    }

    private async Task OnEditAccessRulesCommandExecuteAsync()
    {
        try
        {
            // The picker's items and AccessRules are different instances, so matching uses
            // EntityItemComparer. The same predicate marks the assigned rules as pre-selected and
            // is passed on to the mandatory-rules lookup.
            Func<AccessRuleItem, bool> assignedAccessRulePredicate = accessRule => AccessRules.Contains(accessRule, EntityItemComparer);

            // The picker offers search and multi-select and lists selected rules first. Its
            // choices come from GetAllAccessRulesAsync, and it locks any rules the mandatory
            // getter returns.
            await ValueSelectionService
                .Title(ResourcesProviderService.GetString("STE_LABEL_ACCESS_RULES"))
                .WithSearchBar(true)
                .WithSelectionMode(SelectionModeFlags.Multiple)
                .WithSelectedItemsAppearingFirst(true)
                .WithValueSelectionFactory<AccessRuleItem>(valueSelectionFactoryOptions =>
                    valueSelectionFactoryOptions
                        .UseIconConverter(new AccessControlItemToIconConverter())
                        .UseDisplayNameConverter(EntityToNameConverter)
                        .SelectFrom(GetAllAccessRulesAsync)
                        .WithInitialSelectionPredicate(assignedAccessRulePredicate)
                        .WithUnselectableValues((allAccessRules, cancellationToken) =>
                        _cardholderMandatoryAccessRulesGetter.GetMandatoryRulesAsync(
                            allAccessRules, assignedAccessRulePredicate, CardholderItem.Id, cancellationToken)))
                .RunWithEnumerableResult(newAccessRuleItems =>
                    SaveAccessRulesAsync([.. newAccessRuleItems]).OnException(OnException).FireAndForget());
        }
        catch (OperationCanceledException)
        {
            // The operation was cancelled by the user - no need to handle this exception
        }
        catch (RestResponseException ex) when (ex.Response.Cancelled)
        {
            // The SDK may report a cancelled operation as a failed response - no need to handle this exception
        }
        catch (Exception ex)
        {
            // Other picker failures are logged and shown as a toast. Failures while saving do not
            // reach this catch: the save is fire-and-forget and passes them to OnException through
            // its own chain.
            OnException(ex);
        }
    }

    private async Task SaveAccessRulesAsync(IList<AccessRuleItem> accessRuleItems)
    {
        // This is lazy, so it is evaluated during the comparison below.
        var newAccessRuleEntities = accessRuleItems.Select(accessRuleItem => accessRuleItem.Entity);

        // If user did not change anything, return
        if (_accessRuleEntities.SequenceEqual(newAccessRuleEntities, EntityComparer))
        {
            // The sequences are compared element by element, in order, with EntityComparer. If
            // they match, no rule is fetched or updated.
            return;
        }

        // Both sides become hash sets and are compared with EntityItemComparer, which yields the
        // items to add and the items to remove.
        var existingRulesHashSet = AccessRules.ToHashSet();
        var incomingRulesHashSet = accessRuleItems.ToHashSet();

        var delta = existingRulesHashSet.CompareWith(incomingRulesHashSet, EntityItemComparer);

        // Collects every rule whose cardholder link changed, so that all of them are sent in a
        // single update.
        List<IEntity> accessRulesToUpdate = new();

        // Add all new access rules to cardholder
        foreach (IEntityItem entityItem in delta.Added)
        {
            // Each rule is handled in turn. A failure here ends the save before any update is
            // sent.
            await UpdateRuleAsync((IAccessPointRuleEntity)entityItem.Entity, CardholderItem.Entity, UpdateMode.Add);
            accessRulesToUpdate.Add(entityItem.Entity);
        }

        // Remove access rules that are no longer on the list
        foreach (IEntityItem entityItem in delta.Removed)
        {
            // For example, if rule C is added and rule A removed, accessRulesToUpdate ends as [C,
            // A] and both go out in one UpdateAsync call.
            await UpdateRuleAsync((IAccessPointRuleEntity)entityItem.Entity, CardholderItem.Entity, UpdateMode.Remove);
            accessRulesToUpdate.Add(entityItem.Entity);
        }

        // If neither set produced anything, no request is sent and nothing is reloaded.
        if (accessRulesToUpdate.Any())
        {
            // Any status other than OK is treated as a failure.
            IRestResponse updateResult = await EntityUpdater.UpdateAsync(accessRulesToUpdate);
            if (updateResult.StatusCode == HttpStatusCode.OK)
            {
                // The cardholder is reloaded first, so that the refresh below fetches rules from
                // its updated state.
                await CardholderItem.Entity.ReloadAsync(false);
                await RefreshAccessRulesAsync();
            }
            else
            {
                // The exception surfaces through the OnException chain that the edit command
                // attaches to this task.
                throw new RestResponseException(updateResult);
            }
        }
    }

    /// <summary>
    /// Update the access rules.
    /// </summary>
    /// <param name="accessRule">The selected access rules.</param>
    /// <param name="cardholder">The selected cardholder.</param>
    /// <param name="mode">The update mode.</param>
    private Task UpdateRuleAsync(
        IAccessPointRuleEntity accessRule,
        IEntity cardholder,
        UpdateMode mode)
    {
        // Fetches the rule's linked cardholders using only the Id field, then edits that
        // collection. Unwrap returns the inner task, so callers wait for the edit and see any
        // exception it throws.
        return accessRule.GetCardholdersAsync(_idFieldOnlyQueryFilter)
            .ContinueWith(async getCardholdersTask =>
            {
                ObservableCollection<IEntity> linkedCardholders = await getCardholdersTask;

                switch (mode)
                {
                    case UpdateMode.Add:
                        // The cardholder is added as given, with no check for an existing link.
                        linkedCardholders.Add(cardholder);
                        break;
                    case UpdateMode.Remove:
                        // Matching is done by Id, because the fetched collection holds different
                        // instances from the cardholder passed in.
                        Guid cardholderId = cardholder.Id;
                        // If the cardholder is not linked, InvalidOperationException is thrown,
                        // which stops the save that called this method.
                        cardholder = linkedCardholders.FirstOrDefault(entity => entity.Id == cardholderId)
                            ?? throw new InvalidOperationException($"Attempting to remove a linked cardholder {cardholder.Id} which does not exists on AccessRule {accessRule.Id}");

                        linkedCardholders.Remove(cardholder);
                        break;
                }
            }).Unwrap();
    }

    /// <inheritdoc />
    protected override void Destroy(bool destroying)
    {
        // Only a destroying call releases the access-rule subscription and detaches the collection
        // handler. The base class then runs in both cases.
        if (destroying)
        {
            EntityCache.ClearAllDetectionAsync(_accessRulesMonitorHandle);
            AccessRules.CollectionChanged -= OnAccessRulesCollectionChanged;
        }

        base.Destroy(destroying);
    }

    /// <summary>
    /// Tells UpdateRuleAsync whether to link or unlink the cardholder on a rule.
    /// </summary>
    private enum UpdateMode
    {
        Add,
        Remove,
    }

    /// <summary>
    /// Shared error path for the edit command and the fire-and-forget save. It logs the
    /// cardholder's name and id and shows a generic long toast.
    /// </summary>
    private void OnException(Exception ex)
    {
        Logger.LogError(
            ex,
            "An error occurred editing access rules for cardholder {CardholderName} ({CardholderId})",
            CardholderItem.DisplayName,
            CardholderItem.Id);

        ToastMessageService.DisplayLongToast(ResourcesProviderService.GetString("STR_ERROR_APPLY_CHANGES"));
    }
}
