/*
 * Backs a cardholder detail widget. When an item of type T is set as the managed item, it clears
 * and reloads credentials, groups and partitions in parallel through abstract fetchers, sorts each
 * by display name into an observable collection, and then subscribes to access status and
 * credential change monitoring. Show commands open a list page over read-only wrappers of those
 * collections, with an edit toolbar button when privileges allow and the cardholder is not
 * federated. Edit commands open a multi-select picker; when the chosen entities differ from the
 * cached list, the relations are updated, the cardholder entity is sent to the server, reloaded,
 * and the list is refetched. The picture command offers remove, take or choose actions, and limits
 * image size and weight before replacing the stored picture. Subclasses supply the fetchers, the
 * monitoring subscriptions and the partition and picture privileges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Diagnostics;
using Lantedor.Client.Enums;
using Lantedor.Mobile.AccessControl.Converters;
using Lantedor.Mobile.AccessControl.Data;
using Lantedor.Mobile.AccessControl.Pages.AccessControl.Templates;
using Lantedor.Mobile.AccessControl.Pages.AccessControl.Templates.ValueSelectionTemplates;
using Lantedor.Mobile.AccessControl.Services;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Medias;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Extensions;
using static Lantedor.Mobile.Interfaces.Pages;
using ListContentPage = Lantedor.Mobile.Interfaces.Pages.ListContentPage;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Queries;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.ExternalActions;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

/// <summary>
/// A view model for cardholder overview screen.
/// </summary>
[PrivilegeUsage(
    "{b4ce6ce5-a190-48e4-b5bc-0b37a0716133}",
    "{7209fb2d-1943-4ce5-b8ec-24c22c68f60d}",
    "915093f3-63aa-4778-958f-c03de46de8d2",
    "2cb1308f-1e15-4a5d-897f-876004020366")]
public abstract class CardholderOverviewWidgetViewModelBase<T> : WidgetViewModel where T : ICardholderItem
{
    /// <summary>Maximal linear limit of the image.</summary>
    private const int MaxLinearImageSize = 300;

    /// <summary>
    /// Item templates handed to the list page for groups, credentials and partitions. They are
    /// created once per view model and reused on every navigation.
    /// </summary>
    private readonly DataTemplate _cardholderItemValueSelectionTemplate = new CardholderItemValueSelectionTemplate();

    private readonly DataTemplate _credentialEntityValueSelectionTemplate = new CredentialItemValueSelectionTemplate();

    private readonly DataTemplate _partitionsEntityValueSelectionTemplate = new PartitionsItemValueSelectionTemplate();

    /// <summary>
    /// Shared helpers: the converters give picker rows their icon and name. EntityComparer compares
    /// raw entities when a save checks for changes. EntityItemComparer matches partition items by
    /// entity rather than by reference.
    /// </summary>
    protected readonly AccessControlItemToIconConverter AccessControlEntityItemToIconConverter = new();
    protected readonly EntityToNameConverter EntityToNameConverter = new();
    protected readonly EntityComparer EntityComparer = new();
    protected readonly EntityItemComparer EntityItemComparer = new();
    protected readonly IExecutionScopeService ExecutionScopeService;
    protected readonly IValueSelectionService ValueSelectionService;
    protected readonly IEntityGetter EntityGetter;
    protected readonly IEntityUpdater EntityUpdater;
    protected readonly INavigationService NavigationService;
    protected readonly IToastMessageService ToastMessageService;
    protected readonly IResourcesProviderService ResourcesProviderService;
    protected readonly IPictureService PictureService;
    protected readonly IPartitionManagerService PartitionManagerService;
    private readonly IImageProcessingService _imageProcessingService;
    private readonly CardholderMandatoryPartitionsGetter _cardholderMandatoryPartitionsGetter;

    /// <summary>
    /// Handles returned by the subscribe methods in SetManagedItem and released in Destroy. They
    /// stay Guid.Empty until a subscription completes.
    /// </summary>
    private Guid _credentialsMonitorHandle;
    private Guid _accessStatusMonitorHandle;
    /// <summary>
    /// Holds the collection last returned by GetCredentialsAsync. SaveCredentialsAsync compares the
    /// picker result with it and applies UpdateRelations to it in place before the cardholder
    /// entity is sent to the server.
    /// </summary>
    private ObservableCollection<IEntity> _credentialsEntities = [];
    /// <summary>
    /// The list collections start empty, and the constructor attaches change handlers to these
    /// exact instances.
    /// </summary>
    private ObservableRangeCollection<CredentialItem> _credentials = [];
    /// <summary>
    /// Cached result of GetPartitionsAsync, used like the credential entities: compared with the
    /// partition picker result and updated in place before a save.
    /// </summary>
    private ObservableCollection<IEntity> _partitionEntities = [];
    private ObservableRangeCollection<PartitionItem> _partitions = [];
    private ObservableRangeCollection<CardholderGroupItem> _groups = [];
    private T _cardholderItem;
    /// <summary>
    /// Replaced on every partition edit; its cancellation token bounds the fetch of assignable
    /// partitions.
    /// </summary>
    private IExecutionScope _currentExecutionScope;

    /// <summary>
    /// Initializes a new instance of the <see cref="CardholderOverviewWidgetViewModelBase{T}"/> class.
    /// </summary>
    protected CardholderOverviewWidgetViewModelBase(
        IWorkspaceSecurityCenterClient scClient,
        IPageDialogService pageDialogService,
        IExecutionScopeService executionScopeService,
        IExternalModuleActionService<Lantedor.Workspace.ExternalActions.ExternalActionContexts.DrawerContext> externalModuleActionService,
        ILogger<CardholderOverviewWidgetViewModelBase<T>> logger,
        IEntityGetter entityGetter,
        IEntityUpdater entityUpdater,
        IValueSelectionService valueSelectionService,
        INavigationService navigationService,
        IPictureService pictureService,
        IToastMessageService toastMessageService,
        IImageProcessingService imageProcessingService,
        IResourcesProviderService resourcesProviderService,
        IUserIdentityClaimsService claimsService,
        ICommandBuilder commandBuilder,
        IPartitionManagerService partitionManagerService,
        CardholderMandatoryPartitionsGetter cardholderMandatoryPartitionsGetter) : base(
        scClient,
        pageDialogService,
        externalModuleActionService,
        logger,
        commandBuilder)
    {
        // Stores the injected services. The base class receives the client, dialog, external
        // action, logger and command builder dependencies.
        ExecutionScopeService = executionScopeService;
        EntityGetter = entityGetter;
        EntityUpdater = entityUpdater;
        ValueSelectionService = valueSelectionService;
        NavigationService = navigationService;
        PictureService = pictureService;
        ToastMessageService = toastMessageService;
        ResourcesProviderService = resourcesProviderService;
        _imageProcessingService = imageProcessingService;
        _cardholderMandatoryPartitionsGetter = cardholderMandatoryPartitionsGetter;
        PartitionManagerService = partitionManagerService;

        // The three privileges are read once here into get-only properties, so they stay fixed for
        // the life of the view model.
        CanSeeGroups = claimsService.HasPrivilege("{b4ce6ce5-a190-48e4-b5bc-0b37a0716133}");
        CanSeeCredentials = claimsService.HasPrivilege("{7209fb2d-1943-4ce5-b8ec-24c22c68f60d}");
        CanAssignCredentials = claimsService.HasPrivilege("915093f3-63aa-4778-958f-c03de46de8d2");

        // The builder is told to observe the Credentials property. The collection handlers raise
        // PropertyChanged for it on every content change, not only when the collection is
        // reassigned. This command has no can-execute predicate, so it also opens an empty list.
        ShowCredentialsCommand = CreateCommandThatObserveAndChangeIsBusy(
            commandBuilder.ThatObservesProperty<ObservableRangeCollection<CredentialItem>>(() => Credentials),
            OnShowCredentialsCommandExecuteAsync);
        // Enabled by privilege alone; the command parameter is ignored by the predicate.
        EditCredentialsCommand = CreateCommandThatObserveAndChangeIsBusy<T>(
            OnEditCredentialsCommandExecuteAsync,
            _ => CanAssignCredentials);
        // Unlike credentials, groups can only be shown when at least one group is loaded.
        ShowGroupsCommand = CreateCommandThatObserveAndChangeIsBusy(
            commandBuilder.ThatObservesProperty<ObservableRangeCollection<CardholderGroupItem>>(() => Groups),
            OnShowGroupsCommandExecuteAsync,
            () => Groups.Any());
        // Gated by the subclass's CanSeePartitions, the same flag that decides whether partitions
        // are fetched at all.
        ShowPartitionsCommand = CreateCommandThatObserveAndChangeIsBusy(
            commandBuilder.ThatObservesProperty<ObservableRangeCollection<PartitionItem>>(() => Partitions),
            OnShowPartitionsCommandExecuteAsync,
            () => CanSeePartitions);
        // Enabled when the subclass allows either adding or removing partitions.
        EditPartitionsCommand = CreateCommandThatObserveAndChangeIsBusy<T>(
            OnEditPartitionsCommandExecuteAsync,
            _ => CanAddPartitions || CanRemovePartitions);
        // The property pattern is false when CardholderItem is null. It is also false while a
        // picture upload or delete is in flight, so the action sheet cannot be reopened until
        // IsPictureLoading is reset.
        ChangePictureCommand = CreateCommandThatObserveAndChangeIsBusy<T>(
            commandBuilder.ThatOmitsEventTracking(),
            OnChangePictureCommandExecuteAsync,
            _ => CanChangePicture && CardholderItem is { IsPictureLoading: false });

        // Handlers are bound to the current instances. The lists are therefore refilled in place
        // with ReplaceRange and Clear rather than by assigning new collections.
        Credentials.CollectionChanged += OnCredentialsCollectionChanged;
        Groups.CollectionChanged += OnGroupsCollectionChanged;
        Partitions.CollectionChanged += OnPartitionsCollectionChanged;
    }

    /// <summary>
    /// When false, RefreshPartitionsAsync returns without fetching and ShowPartitionsCommand stays
    /// disabled.
    /// </summary>
    public abstract bool CanSeePartitions { get; }

    /// <summary>
    /// Assigned in SetManagedItem. Save callbacks, error logging and toolbar parameters all read
    /// this property.
    /// </summary>
    public T CardholderItem
    {
        get => _cardholderItem;
        set => SetProperty(ref _cardholderItem, value);
    }

    /// <summary>
    /// Gets the credentials.
    /// </summary>
    /// <value>The credentials.</value>
    public ObservableRangeCollection<CredentialItem> Credentials
    {
        get => _credentials;
        set => SetProperty(ref _credentials, value);
    }

    /// <summary>
    /// Gets the partitions.
    /// </summary>
    /// <value>The partitions.</value>
    public ObservableRangeCollection<PartitionItem> Partitions
    {
        get => _partitions;
        set => SetProperty(ref _partitions, value);
    }

    /// <summary>
    /// Gets the groups.
    /// </summary>
    /// <value>The groups.</value>
    public ObservableRangeCollection<CardholderGroupItem> Groups
    {
        get => _groups;
        set => SetProperty(ref _groups, value);
    }

    /// <summary>
    /// Gets a value indicating whether this instance has credentials.
    /// </summary>
    public bool HasCredentials => Credentials.Any();

    /// <summary>
    /// Gets a value indicating whether this instance has partitions.
    /// </summary>
    public bool HasPartitions => Partitions.Any();

    /// <summary>
    /// Gets a value indicating whether this instance has groups.
    /// </summary>
    public bool HasGroups => Groups.Any();

    /// <summary>
    /// Gets a value indicating whether this user instance has sufficient privilege to view groups or not.
    /// </summary>
    public bool CanSeeGroups { get; }

    /// <summary>
    /// Gets a value indicating whether this user instance has sufficient privilege to view credentials or not.
    /// </summary>
    public bool CanSeeCredentials { get; }

    /// <summary>
    /// Gets a value indicating whether this user instance has sufficient privilege to change credentials or not.
    /// </summary>
    public bool CanAssignCredentials { get; }

    /// <summary>
    /// Gets the show credentials command.
    /// </summary>
    /// <value>The show credentials command.</value>
    public IAsyncCommand ShowCredentialsCommand { get; }

    /// <summary>
    /// Gets the edit credentials command.
    /// </summary>
    /// <value>The edit credentials command.</value>
    public IAsyncCommand<T> EditCredentialsCommand { get; }

    /// <summary>
    /// Gets the show groups command.
    /// </summary>
    /// <value>The show groups command.</value>
    public IAsyncCommand ShowGroupsCommand { get; }

    /// <summary>
    /// Opens the partitions list page; see OnShowPartitionsCommandExecuteAsync.
    /// </summary>
    public IAsyncCommand ShowPartitionsCommand { get; }

    /// <summary>
    /// Takes the cardholder as parameter; see OnEditPartitionsCommandExecuteAsync.
    /// </summary>
    public IAsyncCommand<T> EditPartitionsCommand { get; }

    /// <summary>
    /// Takes the cardholder as parameter and shows the picture action sheet.
    /// </summary>
    public IAsyncCommand<T> ChangePictureCommand { get; }

    /// <summary>
    /// Together with CanRemovePartitions, decides whether the partition edit command and its
    /// toolbar button are available.
    /// </summary>
    public abstract bool CanAddPartitions { get; }

    public abstract bool CanRemovePartitions { get; }

    /// <summary>
    /// Combined with the item's own picture-loading state in the ChangePictureCommand predicate.
    /// </summary>
    public abstract bool CanChangePicture { get; }

    /// <summary>
    /// Each subscription returns a handle that Destroy passes to
    /// EntityCache.ClearAllDetectionAsync.
    /// </summary>
    protected abstract Task<Guid> SubscribeToCredentialChangesAsync(IWidgetViewContext context, ICardholderItem cardholderItem);

    protected abstract Task<Guid> SubscribeToAccessStatusChangesAsync(IWidgetViewContext context, ICardholderItem cardholderItem);

    /// <summary>
    /// The credential and partition fetch results are kept as the baseline that saves compare
    /// against and mutate. The groups result is only mapped to items.
    /// </summary>
    protected abstract Task<ObservableCollection<IEntity>> GetCredentialsAsync();

    protected abstract Task<ObservableCollection<IEntity>> GetGroupsAsync();

    protected abstract Task<ObservableCollection<IEntity>> GetAccessRulesAsync();

    protected abstract Task<ObservableCollection<IEntity>> GetPartitionsAsync();

    /// <summary>
    /// Runs concurrently with the three list refreshes inside RefreshCardholderAsync.
    /// </summary>
    protected abstract Task GetSpecificInfo();

    /// <inheritdoc />
    public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
    {
        // Context must be set before a managed item is assigned, because the subscriptions below
        // need it; Guard throws otherwise.
        Guard.IsNotNull(Context);
        await base.SetManagedItem(managedItem, entitiesPrivileges);

        // A managed item that is not a T leaves the current cardholder, lists and subscriptions
        // unchanged.
        if (managedItem is T entity)
        {
            CardholderItem = entity;
            Header = CardholderItem.DisplayName;

            // The refresh is not awaited, so the subscriptions start without waiting for data to
            // load. Its failures are only logged.
            RefreshCardholderAsync().OnException(ex =>
                Logger.LogError(ex, "An error occurred refreshing cardholder {CardholderName} ({CardholderId})", CardholderItem.DisplayName, CardholderItem.Id)).FireAndForget();

            // Subscriptions run one after the other, access status first. Each handle is kept for
            // Destroy.
            _accessStatusMonitorHandle = await SubscribeToAccessStatusChangesAsync(Context, CardholderItem);
            _credentialsMonitorHandle = await SubscribeToCredentialChangesAsync(Context, CardholderItem);
        }
    }

    /// <summary>
    /// Refreshes details data of the cardholder.
    /// </summary>
    private Task RefreshCardholderAsync()
    {
        // Clearing first stops the previous cardholder's lists from showing while the new data
        // loads. Each Clear raises CollectionChanged, which sets the HasX flags to false.
        ResetDetailsData();

        var tasks = new[]
        {
            RefreshCredentialsAsync(),
            RefreshGroupsAsync(),
            RefreshPartitionsAsync(),
            GetSpecificInfo(),
        };

        // All four tasks run concurrently. The combined task faults if any of them fails, but the
        // others still complete and fill their lists.
        return Task.WhenAll(tasks);
    }

    /// <summary>
    /// Re-raises both properties on every add, remove or reset, so bindings to HasCredentials and
    /// the command observing Credentials react to content changes.
    /// </summary>
    private void OnCredentialsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        RaisePropertyChanged(nameof(Credentials));
        RaisePropertyChanged(nameof(HasCredentials));
    }

    protected async Task RefreshCredentialsAsync()
    {
        // Without the privilege nothing is fetched, and the list stays empty after the reset.
        if (!CanSeeCredentials)
        {
            return;
        }

        _credentialsEntities = await GetCredentialsAsync();

        // ReplaceRange refills the existing instance so the attached handler keeps working. For
        // example, fetched credentials named "B" and "A" appear as "A", "B".
        Credentials.ReplaceRange(_credentialsEntities
            .Select(credential => new CredentialItem(credential))
            .OrderBy(entityItem => entityItem.DisplayName));
    }

    private Task OnShowCredentialsCommandExecuteAsync()
    {
        // The read-only wrapper forwards change notifications from the live collection, so an open
        // list page sees later refreshes but cannot modify the list.
        var immutableCredentials = new ReadOnlyObservableCollection<CredentialItem>(Credentials);
        // The edit button is added only when the user may assign credentials and the cardholder is
        // not federated; otherwise the toolbar is null.
        var navigationParameters = new ListContentParameters(immutableCredentials, ResourcesProviderService.GetString("STE_LABEL_CREDENTIALS"))
        {
            ItemTemplate = _credentialEntityValueSelectionTemplate,
            ToolbarItems = CanAssignCredentials && !CardholderItem.IsFederated
                ? new List<ToolbarItem>
                {
                    new()
                    {
                        // The button passes the current CardholderItem as the parameter of
                        // EditCredentialsCommand.
                        Command = EditCredentialsCommand,
                        CommandParameter = CardholderItem,
                        IconImageSource = new FontImageSource
                        { Glyph = Icons.e_edit.GetIcon(true), FontFamily = "GenFont", Color = ThemeService.GetColor("Accent") }
                    }
                }
                : null,
        };

        // Navigation is returned rather than awaited, so the command completes when the navigation
        // task does.
        return NavigationService.NavigateAsync(ListContentPage.Id, navigationParameters);
    }

    private async Task OnEditCredentialsCommandExecuteAsync(T cardholderItem)
    {
        try
        {
            // Multi-select picker with search. Choices come from GetAllCredentialsAsync and the
            // current Credentials start selected and are listed first.
            await ValueSelectionService
                .Title(ResourcesProviderService.GetString("STE_LABEL_CREDENTIALS"))
                .WithSearchBar(true)
                .WithSelectionMode(SelectionModeFlags.Multiple)
                .WithSelectedItemsAppearingFirst(true)
                .WithValueSelectionFactory<CredentialItem>(builder => builder
                    .UseIconConverter(AccessControlEntityItemToIconConverter)
                    .UseDisplayNameConverter(EntityToNameConverter)
                    .SelectFrom(GetAllCredentialsAsync)
                    .WithInitialSelection(Credentials))
                .RunWithEnumerableResult(entityItems =>
                {
                    // The save is fire-and-forget from the result callback and uses the
                    // CardholderItem property. Its errors go to OnSaveCredentialsExceptionCallback
                    // instead of escaping the command.
                    SaveCredentialsAsync(CardholderItem, entityItems)
                        .OnException(OnSaveCredentialsExceptionCallback)
                        .FireAndForget();
                });
        }
        catch (Exception e)
        {
            // Catches failures from building or running the picker itself and reports them through
            // the same log-and-toast path as save failures.
            OnSaveCredentialsExceptionCallback(e);
        }
    }

    /// <summary>
    /// Logs the error with the cardholder's name and id and shows a generic apply-changes failure
    /// toast. The exception message is not shown.
    /// </summary>
    private void OnSaveCredentialsExceptionCallback(Exception ex)
    {
        Logger.LogError(ex, "An error occurred editing credentials for cardholder {CardholderName} ({CardholderId})", CardholderItem.DisplayName, CardholderItem.Id);
        ToastMessageService.DisplayLongToast(ResourcesProviderService.GetString("STR_ERROR_APPLY_CHANGES"));
    }

    private async Task<IEnumerable<CredentialItem>> GetAllCredentialsAsync(
        CancellationToken cancellationToken)
    {
        // Asks for credentials that are not assigned, not federated and have Active or Expired
        // status, sorted by name, including the CredentialType field.
        var query = new CredentialQuery
        {
            Fields = { nameof(CredentialEntity.CredentialType), },
            Assigned = false,
            NameOrder = "Ascending",
            FederatedState = "Off",
            AccessStatus =
            {
                "Active",
                "Expired",
            }
        };

        var unassignedCredentials = await EntityGetter.GetEntitiesAsync<ICredentialEntity>(query, cancellationToken);

        // Currently assigned items come first, followed by the unassigned ones; two assigned and
        // three unassigned give five choices. The query excludes assigned credentials, so no
        // deduplication is done.
        var allCredentials = Credentials.Concat(unassignedCredentials.Select(entity => new CredentialItem(entity)));
        return allCredentials.ToList();
    }

    private async Task SaveCredentialsAsync(T cardholderItem, IEnumerable<CredentialItem> credentialItems)
    {
        // Maps the picker result back to the raw entities so it can be compared with the cached
        // list.
        var credentialEntities = credentialItems.Select(credentialItem => credentialItem.Entity).ToList();

        // The comparison is positional: the update is skipped only when both lists hold equal
        // entities in the same order. Any other result leads to a server update.
        if (!credentialEntities.SequenceEqual(_credentialsEntities, EntityComparer))
        {
            // Entities are not equal, meaning a credential was added or removed
            _credentialsEntities.UpdateRelations(credentialEntities);

            // The cached list was changed in place just above; the cardholder entity from the
            // parameter is what gets sent.
            IRestResponse response = await EntityUpdater.UpdateAsync(cardholderItem.Entity);

            // Only 200 OK counts as success. Any other status is thrown as RestResponseException
            // and reaches the exception callback.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                // Reloading before refetching makes the list reflect what the server now holds
                // rather than the local edit.
                await CardholderItem.Entity.ReloadAsync();
                await RefreshCredentialsAsync();
            }
            else
            {
                throw new RestResponseException(response);
            }
        }
    }

    /// <summary>
    /// Same re-raise pattern as credentials, for Groups and HasGroups.
    /// </summary>
    private void OnGroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        RaisePropertyChanged(nameof(Groups));
        RaisePropertyChanged(nameof(HasGroups));
    }

    /// <summary>
    /// Groups are shown read-only, so the fetched entities are not cached for later comparison.
    /// </summary>
    private async Task RefreshGroupsAsync()
    {
        if (!CanSeeGroups)
        {
            return;
        }

        var groups = await GetGroupsAsync();
        // Refilled in place and ordered by display name, like the other lists.
        Groups.ReplaceRange(groups
            .Select(group => new CardholderGroupItem(group))
            .OrderBy(entityItem => entityItem.DisplayName));
    }

    /// <summary>
    /// The group list page gets no toolbar, since this view model has no group editing.
    /// </summary>
    private async Task OnShowGroupsCommandExecuteAsync()
    {
        var immutableGroups = new ReadOnlyObservableCollection<CardholderGroupItem>(Groups);
        var navigationParameters = new ListContentParameters(immutableGroups, ResourcesProviderService.GetString("STE_LABEL_GROUPS"))
        {
            ItemTemplate = _cardholderItemValueSelectionTemplate,
        };

        await NavigationService.NavigateAsync(ListContentPage.Id, navigationParameters);
    }

    /// <summary>
    /// Same re-raise pattern as credentials, for Partitions and HasPartitions.
    /// </summary>
    private void OnPartitionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        RaisePropertyChanged(nameof(Partitions));
        RaisePropertyChanged(nameof(HasPartitions));
    }

    /// <summary>
    /// Protected so subclasses can refetch partitions. It also runs after a successful partition
    /// save.
    /// </summary>
    protected async Task RefreshPartitionsAsync()
    {
        if (!CanSeePartitions)
        {
            return;
        }

        // Replaces the cached baseline that SavePartitionsAsync compares with and updates.
        _partitionEntities = await GetPartitionsAsync();

        Partitions.ReplaceRange(_partitionEntities
            .Select(partition => new PartitionItem(partition))
            .OrderBy(entityItem => entityItem.DisplayName));
    }

    /// <summary>
    /// Mirrors the credentials page. The edit button appears when either partition privilege is
    /// held and the cardholder is not federated.
    /// </summary>
    private async Task OnShowPartitionsCommandExecuteAsync()
    {
        var immutablePartitions = new ReadOnlyObservableCollection<PartitionItem>(Partitions);
        var navigationParameters = new ListContentParameters(immutablePartitions, ResourcesProviderService.GetString("STE_LABEL_PARTITIONS"))
        {
            ItemTemplate = _partitionsEntityValueSelectionTemplate,
            ToolbarItems = (CanAddPartitions || CanRemovePartitions) && !CardholderItem.IsFederated
                ? new List<ToolbarItem>
                {
                    new()
                    {
                        // The button passes the current CardholderItem to EditPartitionsCommand.
                        Command = EditPartitionsCommand, CommandParameter = CardholderItem,
                        IconImageSource = new FontImageSource
                        { Glyph = Icons.e_edit.GetIcon(true), FontFamily = "GenFont", Color = ThemeService.GetColor("Accent") }
                    }
                }
                : null,
        };

        await NavigationService.NavigateAsync(ListContentPage.Id, navigationParameters);
    }

    private async Task OnEditPartitionsCommandExecuteAsync(T cardholderItem)
    {
        // A new scope is started for each edit and overwrites the previous one in the field.
        _currentExecutionScope = ExecutionScopeService.BeginScope();
        try
        {
            // GetAllPartitionsAsync throws if the scope's token is cancelled after the fetch. The
            // exception lands in the catch below and is reported like a save error.
            var allPartitions = await GetAllPartitionsAsync(_currentExecutionScope.CancellationToken);

            // If the scope ended while the partitions were loading, no picker is shown.
            if (!_currentExecutionScope.HasEnded)
            {
                // Matches with EntityItemComparer rather than reference equality, so assignable
                // partitions equal to current ones start selected.
                Func<PartitionItem, bool> assignedPartitionPredicate = partition => Partitions.Contains(partition, EntityItemComparer);

                // Multi-select picker without a search bar over the fixed list loaded above.
                // Partitions that the mandatory-partitions getter returns for the shown items
                // cannot be toggled.
                await ValueSelectionService
                    .Title(ResourcesProviderService.GetString("STE_LABEL_PARTITIONS"))
                    .WithSelectionMode(SelectionModeFlags.Multiple)
                    .WithSelectedItemsAppearingFirst(true)
                    .WithValueSelectionFactory<PartitionItem>(factoryBuilder =>
                        factoryBuilder
                            .UseDisplayNameConverter(EntityToNameConverter)
                            .SelectFrom(_ => Task.FromResult(allPartitions))
                            .WithInitialSelectionPredicate(assignedPartitionPredicate)
                            .WithUnselectableValues((items, token) => _cardholderMandatoryPartitionsGetter.GetMandatoryPartitionsAsync(items, token)))
                    .RunWithEnumerableResult(entityItems =>
                    {
                        // Fire-and-forget save using the CardholderItem property. Failures are
                        // routed to OnSavePartitionsExceptionCallback.
                        SavePartitionsAsync(CardholderItem, entityItems)
                            .OnException(OnSavePartitionsExceptionCallback)
                            .FireAndForget();
                    });
            }
        }
        catch (Exception e)
        {
            OnSavePartitionsExceptionCallback(e);
        }
    }

    /// <summary>
    /// Logs with the cardholder's name and id and shows the generic apply-changes failure toast.
    /// </summary>
    private void OnSavePartitionsExceptionCallback(Exception ex)
    {
        Logger.LogError(ex, "An error occurred editing partitions for cardholder {CardholderName} ({CardholderId})", CardholderItem.DisplayName, CardholderItem.Id);
        ToastMessageService.DisplayLongToast(ResourcesProviderService.GetString("STR_ERROR_APPLY_CHANGES"));
    }

    /// <summary>
    /// Same compare, update, reload and refetch sequence as SaveCredentialsAsync, applied to
    /// partitions.
    /// </summary>
    private async Task SavePartitionsAsync(T cardholderItem, IEnumerable<PartitionItem> partitionsItems)
    {
        var updatedPartitions = partitionsItems.Select(partitionItem => partitionItem.Entity).ToList();

        // Positional comparison, so a different order also counts as a change and triggers an
        // update.
        if (!updatedPartitions.SequenceEqual(_partitionEntities, EntityComparer))
        {
            // Entities are not equal, meaning a partition was added or removed
            _partitionEntities.UpdateRelations(updatedPartitions);

            // Only HTTP 200 continues to reload; any other status is thrown as
            // RestResponseException.
            IRestResponse response = await EntityUpdater.UpdateAsync(cardholderItem.Entity);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                await CardholderItem.Entity.ReloadAsync();
                await RefreshPartitionsAsync();
            }
            else
            {
                throw new RestResponseException(response);
            }
        }
    }

    /// <summary>
    /// Syncs entities to newEntityValues in place using default equality. Existing items keep their
    /// positions and new ones are appended.
    /// </summary>
    protected void UpdateRelation(ObservableCollection<IEntity> entities, IList<IEntity> newEntityValues)
    {
        // Remove existing relations that are no longer valid (not in the new value list)
        for (var i = entities.Count - 1; i >= 0; i--)
        {
            // Iterating backwards keeps the remaining indexes valid after RemoveAt. For [A,B,C]
            // against [B,D], C and A are removed, leaving [B], and then D is appended to give
            // [B,D].
            if (!newEntityValues.Contains(entities[i]))
            {
                entities.RemoveAt(i);
            }
        }

        // Add all new relations that don't exist in the existing entities list
        foreach (var entity in newEntityValues)
        {
            if (!entities.Contains(entity))
            {
                entities.Add(entity);
            }
        }
    }

    private async Task<IEnumerable<PartitionItem>> GetAllPartitionsAsync(CancellationToken cancellationToken)
    {
        // Loads every partition the user may assign, under the edit scope's token.
        var partitionsThatCanBeAssigned = await PartitionManagerService.GetAssignablePartitionsAsync(cancellationToken);
        // Stops here if the scope was cancelled while loading, so no picker is built from stale
        // data.
        cancellationToken.ThrowIfCancellationRequested();

        var newPartitions = partitionsThatCanBeAssigned.Select(entity => new PartitionItem(entity));
        // Current partitions come first, then assignable ones not already present by
        // EntityItemComparer. For example, current [P1,P2] and assignable [P2,P3] give [P1,P2,P3].
        var partitionItems = Partitions.Concat(newPartitions.Except<PartitionItem>(Partitions, EntityItemComparer)).ToList();

        return partitionItems;
    }

    /// <summary>
    /// Builds the picture action sheet. The chosen action runs as a fire-and-forget
    /// EditPictureAsync whose errors are only logged at this level.
    /// </summary>
    protected async Task OnChangePictureCommandExecuteAsync(T cardholderItem)
    {
        // A null parameter shows nothing.
        if (cardholderItem == null)
        {
            return;
        }

        // The remove action is offered only when a picture exists. Take and choose are offered
        // only when the item allows picture changes, otherwise an empty list is passed.
        await PageDialogService.DisplayActionSheetAsync(
            ResourcesProviderService.GetString("STR_CHANGE_PICTURE"),
            ResourcesProviderService.GetString("STR_CANCEL"),
            cardholderItem.HasPicture
                ? new ExtendedCommand("STE_LABEL_REMOVE", () =>
                    EditPictureAsync(CaptureMethod.Delete, cardholderItem).OnException(ex => Logger.LogError(ex, "On Delete cardholder picture threw an exception")).FireAndForget())
                : null,
            cardholderItem.CanChangePicture
                ? new List<ExtendedCommand>
                {
                    new("STR_TAKE_PHOTO",
                        () => EditPictureAsync(CaptureMethod.TakePhoto, cardholderItem).OnException(
                            ex => Logger.LogError(ex, "Add cardholder picture using camera threw an exception")).FireAndForget()),
                    new("STR_CHOOSE_PHOTO",
                        () => EditPictureAsync(CaptureMethod.ChoosePhoto, cardholderItem).OnException(
                            ex => Logger.LogError(ex, "Add cardholder picture using gallery threw an exception")).FireAndForget()),
                }
                : new List<ExtendedCommand>());
    }

    private async Task EditPictureAsync(CaptureMethod captureMethod, T cardholderItemBase)
    {
        // Shared error path: it resets IsPictureLoading so the change command becomes usable
        // again, logs, and shows the exception's message or a generic fallback when the message is
        // empty.
        var onExceptionHandler = (Exception ex) =>
        {
            cardholderItemBase.IsPictureLoading = false;
            Logger.LogError(ex, $"An error occurred while editing cardholder picture for: {cardholderItemBase.Name} ({cardholderItemBase.Id})");
            ToastMessageService.DisplayLongToast(!string.IsNullOrEmpty(ex.Message) ? ex.Message : ResourcesProviderService.GetString("STR_UNABLE_TO_UPDATE_PICTURE"));
        };
        try
        {
            // IsBusy covers only the dialogs and preparation. Deletes and uploads run on after
            // finally resets it, and IsPictureLoading marks that in-flight state instead.
            IsBusy = true;

            switch (captureMethod)
            {
                case CaptureMethod.Delete:
                    // Removal needs an explicit yes. Declining leaves the picture and the loading
                    // flag untouched.
                    if (await PageDialogService.DisplayAlertAsync(string.Empty, ResourcesProviderService.GetString("STE_MESSAGE_CONFIRM_REMOVE_PICTURE"), ResourcesProviderService.GetString("STR_YES"), ResourcesProviderService.GetString("STR_NO")))
                    {
                        cardholderItemBase.IsPictureLoading = true;
                        // The loading flag is set before the delete starts. Only the failure
                        // handler resets it here.
                        DeletePictureAsync(cardholderItemBase).OnException(onExceptionHandler).FireAndForget();
                    }

                    break;
                case CaptureMethod.TakePhoto:
                case CaptureMethod.ChoosePhoto:
                    // Asks for confirmation only when a picture already exists.
                    if (await AskToReplaceCardholderPictureIfAlreadyHasOne(cardholderItemBase))
                    {
                        // The capture or pick is requested with the 300 pixel linear limit.
                        var picture = await PictureService.GetPictureAsync(captureMethod, MaxLinearImageSize);
                        // Continues only with a successful result carrying at least one byte. A
                        // cancelled or empty pick is just logged.
                        if (picture is { IsSuccessful: true, Value.Data: { Length: > 0 } })
                        {
                            // Apply constraints
                            Guard.IsNotNull(EntityCache, nameof(EntityCache));
                            cardholderItemBase.IsPictureLoading = true;
                            var pictureData = picture.Value.Data;
                            // The system configuration supplies the maximum picture file size in
                            // kilobytes.
                            var systemConfiguration = await EntityCache.GetEntityAsync<ISystemConfigurationEntity>(Guids.SystemConfiguration, true);
                            // The non-short-circuit | makes both steps run. The weight step
                            // consumes the resized output, and its own output is what gets
                            // uploaded. wasImageResized is true if either step changed the image;
                            // for example, a 500 KB limit gives 512000 bytes.
                            var wasImageResized = _imageProcessingService.TryLimitImageSizeTo(pictureData!, MaxLinearImageSize, MaxLinearImageSize, out var resizedPictureData) |
                                                  _imageProcessingService.TryLimitImageWeightTo(resizedPictureData, systemConfiguration.MaxImageFileSizeInKB * 1024, out var resizedAndFlattenedPictureData);
                            // The picture is uploaded as a Base64 string.
                            var base64Picture = Convert.ToBase64String(resizedAndFlattenedPictureData);

                            if (base64Picture.Length > 0)
                            {
                                // The old picture is deleted first, and the new one is added only
                                // in the continuation.
                                DeletePictureAsync(cardholderItemBase)
                                    .ContinueWith(async t =>
                                    {
                                        try
                                        {
                                            // The new picture is added only when the delete ran to
                                            // completion. A faulted or cancelled delete rethrows
                                            // its unwrapped exception into the shared handler.
                                            if (t.Status == TaskStatus.RanToCompletion)
                                            {
                                                await AddPictureAsync(cardholderItemBase, base64Picture);
                                                // Tells the user when the stored picture differs
                                                // from the captured one because of the size or
                                                // weight limits.
                                                if (wasImageResized)
                                                {
                                                    ToastMessageService.DisplayLongToast(ResourcesProviderService.GetString("STE_MESSAGE_INFO_IMAGE_RESIZED"));
                                                }
                                            }
                                            else
                                            {
                                                Logger.LogError($"Picture could not be deleted. Status: {t.Status}");
                                                throw t.Exception.TryUnwrap(false);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            onExceptionHandler(ex);
                                        }
                                    }).OnException(onExceptionHandler).FireAndForget();
                            }
                        }
                        else
                        {
                            Logger.LogInformation("No cardholder picture was selected");
                        }
                    }
                    break;
                default:
                    // Capture methods other than delete, take and choose are rejected. The catch
                    // below reports them like any other failure.
                    throw new Exception($"{captureMethod} is not supported for cardholder picture");
            }
        }
        catch (Exception e)
        {
            onExceptionHandler(e);
        }
        finally
        {
            // Always cleared, even when the dialogs or preparation throw.
            IsBusy = false;
        }
    }

    private async Task<bool> AskToReplaceCardholderPictureIfAlreadyHasOne(ICardholderItem cardholderItem)
    {
        // Short-circuits to true without a dialog when there is no picture to replace.
        var confirm = !cardholderItem.HasPicture ||
                      await PageDialogService.DisplayAlertAsync(string.Empty, ResourcesProviderService.GetString("STE_MESSAGE_CONFIRM_REPLACE_PICTURE"), ResourcesProviderService.GetString("STR_YES"), ResourcesProviderService.GetString("STR_NO"));
        return confirm;
    }

    /// <summary>
    /// Removes the picture on the item, then pushes the changed entity through UpdateEntityAsync.
    /// </summary>
    private async Task DeletePictureAsync(ICardholderItem cardholderItemBase)
    {
        await cardholderItemBase.DeletePictureAsync();
        await UpdateEntityAsync(cardholderItemBase.Entity);
    }

    /// <summary>
    /// Adds the Base64 picture on the item, then pushes the entity the same way.
    /// </summary>
    private async Task AddPictureAsync(ICardholderItem cardholderItemBase, string data)
    {
        await cardholderItemBase.AddPictureAsync(data);
        await UpdateEntityAsync(cardholderItemBase.Entity);
    }

    /// <summary>
    /// Attempts to retrieve the requested entity from the server, and updates it if found.
    /// </summary>
    /// <param name="entity">The entity to search for on the server.</param>
    private async Task UpdateEntityAsync(IEntity entity)
    {
        // Attempt to retrieve the entity from the server:
        var entityToUpdate = await EntityGetter.GetEntityAsync<IEntity>(entity.Id);
        // When the entity is no longer found, cardholders and visitors get a specific error
        // message. Other entity types fall through, and the update is still attempted.
        if (entityToUpdate is null)
        {
            switch (entity)
            {
                case CardholderEntity:
                    throw new Exception(ResourcesProviderService.GetString("STE_MESSAGE_ERROR_UNABLE_TO_EDIT_PICTURE_OF_REMOVED_CARDHOLDER"));
                case VisitorEntity:
                    throw new Exception(ResourcesProviderService.GetString("STE_MESSAGE_ERROR_UNABLE_TO_EDIT_PICTURE_OF_REMOVED_VISITOR"));
            }
        }

        // The local entity carrying the picture change is sent, not the copy fetched above.
        await WorkspaceSecurityCenterClient.UpdateAsync(entity);
    }

    /// <summary>
    /// Resets the details data of the cardholder.
    /// </summary>
    protected virtual void ResetDetailsData()
    {
        // Each Clear raises CollectionChanged, which resets the related HasX flags.
        Credentials.Clear();
        Groups.Clear();
        Partitions.Clear();
    }

    /// <summary>
    /// Destroys the view model.
    /// </summary>
    protected override void Destroy(bool destroying)
    {
        // Cleanup runs only when destroying. The base class is always called.
        if (destroying)
        {
            // Releases both change monitors with the handles saved in SetManagedItem. The returned
            // tasks are not awaited.
            EntityCache.ClearAllDetectionAsync(_credentialsMonitorHandle);
            EntityCache.ClearAllDetectionAsync(_accessStatusMonitorHandle);

            // Detaches the collection handlers attached in the constructor for credentials and
            // groups.
            Credentials.CollectionChanged -= OnCredentialsCollectionChanged;
            Groups.CollectionChanged -= OnGroupsCollectionChanged;

            // Disposes the execution scope service injected at construction.
            ExecutionScopeService.Dispose();
        }

        // Base cleanup runs after the view model's own cleanup.
        base.Destroy(destroying);
    }
}
