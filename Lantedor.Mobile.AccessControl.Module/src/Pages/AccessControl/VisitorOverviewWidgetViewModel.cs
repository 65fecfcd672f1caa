/*
 * Drives the overview widget for a visitor: it works out privilege- and feature-flag-based
 * permissions once in the constructor, loads the visitor's escort groups into Hosts, and exposes a
 * command that opens the hosts page. Credential, access-rule, group and partition loading is
 * delegated to the visitor item, while GetSpecificInfo fills Hosts. The two subscription overrides
 * cast the item's entity to IVisitorEntity and register change detectors on the context's entity
 * cache. When a change is detected, they reload the entity, and the credential detector also shows
 * a toast and refreshes the credentials.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Lantedor.Mobile.AccessControl.Data;
using Lantedor.Mobile.AccessControl.Pages.AccessControl;
using Lantedor.Mobile.AccessControl.Services;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Queries;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

/// <summary>
/// Declares the same four privilege ids that the constructor checks with HasPrivilege.
/// </summary>
[PrivilegeUsage("b2df9787-6678-41ac-b4cf-d28012c4686d",
    "{75be2d69-ed8b-411c-9cad-74bc623b65d2}",
    "d85b4380-16ee-4cef-ac41-a1795216c397",
    "a9920d27-cae1-401d-b000-42cbf123f632")]
public sealed class VisitorOverviewWidgetViewModel : CardholderOverviewWidgetViewModelBase<VisitorItem>
{
    /// <summary>
    /// Backing field for Hosts; it stays null until RefreshVisitorHosts first runs.
    /// </summary>
    private IList<IEntity>? _hosts;
    /// <summary>Gets the visitor's escort groups.</summary>
    public IList<IEntity>? Hosts
    {
        get => _hosts;
        // The setter is private, so only RefreshVisitorHosts replaces the list.
        private set => SetProperty(ref _hosts, value);
    }

    /// <summary>Gets the value indicating whether the user can see the access rights.</summary>
    public bool CanSeeAccessRights { get; }

    /// <inheritdoc />
    public override bool CanSeePartitions { get; }

    /// <inheritdoc />
    public override bool CanAddPartitions { get; }

    /// <inheritdoc />
    public override bool CanRemovePartitions { get; }

    /// <inheritdoc />
    public override bool CanChangePicture { get; }

    /// <summary>Gets the command to navigate to the escort group page associated with the visitor.</summary>
    public IAsyncCommand ShowVisitorHostsCommand { get; }

    public VisitorOverviewWidgetViewModel(
        IWorkspaceSecurityCenterClient scClient,
        IPageDialogService pageDialogService,
        IExecutionScopeService executionScopeService,
        IExternalModuleActionService<DrawerContext> externalModuleActionService,
        ILogger<VisitorOverviewWidgetViewModel> logger,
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
        CardholderMandatoryPartitionsGetter cardholderMandatoryPartitionsGetter)
        : base(scClient,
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
        // Computed once from base-class values, which are already set because the base constructor
        // runs before this body.
        CanSeeAccessRights = CanSeeCredentials || CanSeeGroups;
        // Each partition permission needs both its own privilege and the CardholdersPartitions
        // feature flag, so turning the flag off hides all three whatever privileges the user
        // holds.
        CanSeePartitions = claimsService.HasPrivilege("{75be2d69-ed8b-411c-9cad-74bc623b65d2}")
            && featureFlagService.IsFlagEnabled(Lantedor.Client.FeatureFlags.CardholdersPartitions);
        CanAddPartitions = claimsService.HasPrivilege("d85b4380-16ee-4cef-ac41-a1795216c397")
            && featureFlagService.IsFlagEnabled(Lantedor.Client.FeatureFlags.CardholdersPartitions);
        CanRemovePartitions = claimsService.HasPrivilege("a9920d27-cae1-401d-b000-42cbf123f632")
            && featureFlagService.IsFlagEnabled(Lantedor.Client.FeatureFlags.CardholdersPartitions);
        // Unlike the partition permissions, changing the picture depends only on the privilege and
        // ignores feature flags.
        CanChangePicture = claimsService.HasPrivilege("b2df9787-6678-41ac-b4cf-d28012c4686d");

        // The command is tied to the Hosts property and can run only when Hosts is non-null and
        // has at least one entry, so it stays disabled until RefreshVisitorHosts finds a group.
        ShowVisitorHostsCommand = CreateCommandThatObserveAndChangeIsBusy(commandBuilder.ThatObservesProperty(() => Hosts),
            OnShowVisitorHostsCommandExecuteAsync,
            () => Hosts?.Any() ?? false);
    }

    /// <inheritdoc />
    /// <exception cref="InvalidOperationException">The visitor was deleted.</exception>
    protected override Task<ObservableCollection<IEntity>> GetCredentialsAsync() => CardholderItem.GetCredentialsAsync();

    /// <inheritdoc />
    /// <exception cref="InvalidOperationException">The visitor was deleted.</exception>
    protected override Task<ObservableCollection<IEntity>> GetAccessRulesAsync() => CardholderItem.GetAccessRulesAsync();

    /// <inheritdoc />
    /// <exception cref="InvalidOperationException">The visitor was deleted.</exception>
    protected override Task<ObservableCollection<IEntity>> GetGroupsAsync() => CardholderItem.GetGroupsAsync();

    /// <inheritdoc />
    /// <exception cref="InvalidOperationException">The visitor was deleted.</exception>
    protected override Task<ObservableCollection<IEntity>> GetPartitionsAsync() => CardholderItem.GetPartitionsAsync();

    /// <inheritdoc />
    /// <exception cref="OperationCanceledException">The operation was canceled.</exception>
    protected override Task GetSpecificInfo() => RefreshVisitorHosts();

    /// <inheritdoc />
    protected override Task<Guid> SubscribeToCredentialChangesAsync(IWidgetViewContext context,
        ICardholderItem visitorItem) => SubscribeToCredentialChangesInternalAsync(context, (IVisitorEntity)((IEntityItem)visitorItem).Entity);

    /// <inheritdoc />
    protected override Task<Guid> SubscribeToAccessStatusChangesAsync(IWidgetViewContext context,
        ICardholderItem cardholderItem) => SubscribeToAccessStatusChangesInternalAsync(context, (IVisitorEntity)((IEntityItem)cardholderItem).Entity);

    /// <summary>Refreshes the current visitor entity hosts.</summary>
    /// <exception cref="OperationCanceledException">The operation was canceled.</exception>
    private async Task RefreshVisitorHosts()
    {
        // A new list is built and assigned at the end rather than mutating the old one, so Hosts
        // is replaced through its setter.
        var hosts = new List<IEntity>();

        // An empty id means no escort group is set in that slot, so no lookup is made.
        if (CardholderItem.FirstEscortGroupId != Guid.Empty)
        {
            // The lookups are awaited one after another, so the first group always comes before
            // the second in Hosts.
            var firstGroup = await EntityGetter.GetEntityAsync<IEntity>(CardholderItem.FirstEscortGroupId);

            // An id whose entity is not returned is dropped. For example, with the first id empty
            // and the second resolved, Hosts holds one entry.
            if (firstGroup is { })
            {
                hosts.Add(firstGroup);
            }
        }

        if (CardholderItem.SecondEscortGroupId != Guid.Empty)
        {
            var secondGroup = await EntityGetter.GetEntityAsync<IEntity>(CardholderItem.SecondEscortGroupId);

            if (secondGroup is { })
            {
                hosts.Add(secondGroup);
            }
        }

        // If both ids are empty or unresolved, Hosts becomes an empty list, and the command's
        // can-execute check returns false.
        Hosts = hosts;
    }

    /// <summary>Navigates to the visitor escort host page.</summary>
    /// <returns>A task that represents the asynchronous operation.</returns>
    private async Task OnShowVisitorHostsCommandExecuteAsync()
    {
        // Both stored escort group ids are passed as they are, whichever of them were resolved
        // into Hosts.
        await NavigationService.NavigateAsync(
            Pages.VisitorHostsPage.Id,
            new VisitorHostsParameters(new List<Guid> { CardholderItem.FirstEscortGroupId, CardholderItem.SecondEscortGroupId }));
    }

    /// <summary>
    /// Watches the visitor's credential relation, queried with an Id filter, and returns the Guid
    /// produced by the entity cache.
    /// </summary>
    private Task<Guid> SubscribeToCredentialChangesInternalAsync(IWidgetViewContext context, IVisitorEntity visitorEntity)
    {
        return context.EntityCache.DetectRelationChangeAsync(() => visitorEntity.GetCredentialsAsync(new QueryFilter("Id")), null, (_, _) =>
        {
            // The callback can fire after the view model is destroyed, so it then does nothing.
            if (IsDestroyed)
            {
                return Task.CompletedTask;
            }

            // The user is told about the change before the reload starts.
            ToastMessageService.DisplayShortToast(ResourcesProviderService.GetString("STE_MESSAGE_INFO_CREDENTIALS_WERE_CHANGED"));

            // Reloads the visitor entity when a change is detected
            return ((IEntity)visitorEntity).ReloadAsync(false).ContinueWith(_ => IsDestroyed ? Task.CompletedTask : RefreshCredentialsAsync());
        });
    }

    /// <summary>
    /// Watches the visitor's AccessStatus field and reloads the entity on each change, without a
    /// toast or credential refresh.
    /// </summary>
    private Task<Guid> SubscribeToAccessStatusChangesInternalAsync(IWidgetViewContext context, IVisitorEntity visitorEntity)
    {
        return context.EntityCache.DetectFieldChangeAsync(() => visitorEntity.AccessStatus, (_, _, _) => ((IEntity)visitorEntity).ReloadAsync(false));
    }
}
