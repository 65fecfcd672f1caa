/*
 * Runs an incident overview widget. SetManagedItem loads one incident from the incident provider,
 * works out the header, the subtitle and the procedure-state flags, shows the latest activity and
 * lists the incident's attached picture and video documents. Three cancellation token sources
 * (incident, documents, latest activity) are reset at each load and on close. Three refreshes then
 * run without being awaited: RefreshIncident, UpdateLatestActivityItem and RefreshDocumentsAsync.
 * Incident events, property changes and document attach or detach notifications restart the
 * matching refresh, and a restart cancels the run before it. New media go through capture or
 * gallery, then an edit page, then upload. The server's attach notification later finds the
 * uploaded item by name and finishes it.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.IO;
using CommunityToolkit.Diagnostics;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Lantedor.Client;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Medias;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using static Lantedor.Mobile.Interfaces.Pages;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.MissionControl.Data;
using Lantedor.Mobile.MissionControl.Enums;
using Lantedor.Mobile.MissionControl.Exceptions;
using Lantedor.Mobile.MissionControl.Extension;
using Lantedor.Mobile.MissionControl.Maps;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.MissionControl.Models.Commands;
using Lantedor.Mobile.MissionControl.Pages;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.MissionControl.Services;
using Lantedor.Mobile.MissionControl.Services.Api;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Lantedor.Mobile.MissionControl.DataTemplates;
using Microsoft.Maui.Graphics;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Client.Enums;
using System.Reactive.Linq;

namespace Lantedor.Mobile.MissionControl.Widgets.ViewModels;

/// <summary>
/// Four of these privilege ids are checked in this class through IsPrivilegeGranted: the procedure
/// id, the comment id, the add or edit media id and the remove media id. The other two are not read
/// by any code in this class.
/// </summary>
[PrivilegeUsage(
 "{F0BDEB0B-4696-4655-97D2-6368B45899FA}",
 "{269B79D9-003D-4647-BA58-605D03B1CAD3}",
 "{4C1A653E-6B9B-448F-97AE-767D030EB0DF}",
 "{9C8615FB-B61C-4E6A-820F-45A516CDC6DA}",
 "{173A881F-22FA-4F95-AA74-5686DC604F3A}",
 "{A0C048C9-95B2-42AB-805D-1F1B2D7918DD}"
 )]
public sealed class IncidentOverviewWidgetViewModel : WidgetViewModel
{
    /// <summary>
    /// These services are all injected through the constructor and are never reassigned afterwards.
    /// </summary>
    private readonly IAlarmService _alarmService;
    private readonly IIncidentActionsService _incidentActionsService;
    private readonly IUserIdentityClaimsService _userIdentityClaimsService;
    private readonly IPageDialogService _pageDialogService;
    private readonly IIncidentProvider _incidentProvider;
    private readonly INavigationService _navigationService;
    private readonly IMapService _mapService;
    private readonly IWorkspace _workspace;
    private readonly IMCIncidentApiService _incidentApiService;
    private readonly IIncidentEventsService _incidentEventsService;
    private readonly IActivitiesBuilderService _activitiesBuilderService;
    private readonly IIncidentEventsReceiver _incidentEventsReceiver;
    private readonly IMediaService _mediaService;
    private readonly IAvailableFeaturesService _availableFeaturesService;
    private readonly IToastMessageService _toastMessageService;
    private readonly IImageProcessingService _imageProcessingService;
    private readonly IDeviceDisplayInfoService _deviceDisplayInfoService;
    private readonly IThreadService _threadService;
    
    /// <summary>
    /// This is the prefix CreateDocumentName uses for new media, followed by a number, for example
    /// "document3".
    /// </summary>
    private const string DefaultDocumentName = "document";
    /// <summary>
    /// This value only appears in the too-large toast text. The byte limit that is actually
    /// enforced is the separate constant below, so the two have to be changed together.
    /// </summary>
    private const int MaxFileSizeInMegaBytes = 50;
    // 50 * 1024 * 1024 50 mb
    private const int MaxFileSizeInBytes = 52428800;
    /// <summary>
    /// This is the pixel width and height asked for when thumbnails are fetched in AddDocument and
    /// DownloadVideoThumbnailAsync. InflateImages passes null for both to get the full document.
    /// </summary>
    private const int ThumbnailLinearResolution = 256;

    /// <summary>
    /// RefreshIncident compares the incident's current step with this id. A step equal to it counts
    /// as completed rather than interrupted.
    /// </summary>
    private static readonly Guid DynamicSopFinalStep = new("8B4719CE-0FB9-4A8C-B1CE-7824D77A3C48");
    /// <summary>
    /// A document whose reported Size is below 2000 is created with IsInflated set to true.
    /// InflateImages then skips it, and it keeps the ImageSource built from its thumbnail request.
    /// </summary>
    private static readonly double InflatableSizeThresholdInBytes = 2000.0; //size under 2jo are inflatable
    /// <summary>
    /// This set is passed as MapObjectProviderTypeFilter when OnNavigateToMapCommandExecute opens
    /// the map page.
    /// </summary>
    private static readonly HashSet<Type> MapObjectProviders = new()
    {
        typeof(IncidentMapObjectProvider)
    };
    
    /// <summary>
    /// This is read from the feature service on each SetManagedItem call and copied into
    /// CanSeeAttachedDocuments.
    /// </summary>
    private bool _attachedDocFeatureAvailable;
    /// <summary>
    /// This flag mirrors CanSeeAttachedDocuments. It decides whether AddDocument keeps video
    /// documents and whether the two video entries appear in the add-media action sheet.
    /// </summary>
    private bool _canAttachVideo;
    /// <summary>
    /// The constructor creates this source and ResetDocumentsCancellationToken replaces it.
    /// Thumbnail and full-size downloads read its Token directly, so a download is tied to
    /// whichever source is current when it starts.
    /// </summary>
    private CancellationTokenSource? _downloadDocumentsCancellationToken;
    /// <summary>
    /// RefreshIncident runs are cancelled through this source. Each property or procedure-type
    /// change resets it, so only the newest run gets past its checks.
    /// </summary>
    private CancellationTokenSource? _incidentCancellationTokenSource;
    /// <summary>
    /// A new incident event or a new SetManagedItem call replaces this source, which makes an older
    /// UpdateLatestActivityItem run stop before it publishes its result.
    /// </summary>
    private CancellationTokenSource? _latestActivityCancellationTokenSource;
    /// <summary>
    /// UpdateLatestActivityItem clears this list, adds at most one item and then publishes a copy
    /// through LatestActivityItems. The setter makes this field point at that copy.
    /// </summary>
    private ObservableRangeCollection<ActivityItem> _latestActivityItems = new();
    private IIncidentItem? _incident;
    private string? _subTitle;
    private bool _canNavigateToEntity;
    private bool _canNavigateToMap;
    private bool _hasProcedurePrivilege;
    private bool _canStartContinueProcedure;
    private bool _hasActiveProcedure;
    private bool _isProcedureStarted;
    private bool _isProcedureCompleted;
    private bool _isProcedureInterrupted;
    /// <summary>
    /// This is the Rx subscription to IncidentEventReceived. Destroy disposes it, which removes the
    /// handler from the receiver.
    /// </summary>
    private IDisposable? _incidentEventObserver;
    private bool _canAddComment;
    private bool _canSeeAttachedDocuments;
    private bool _isRefreshingLatestActivities;
    private bool _isRefreshingDocuments;
    /// <summary>
    /// Items are inserted at index 0, so a new upload appears at the top. The constructor hooks
    /// CollectionChanged on this first instance only, so change the collection in place instead of
    /// assigning a new one.
    /// </summary>
    private ObservableRangeCollection<MediaItem> _attachedMedias = new();
    
    public override bool ShouldContainEntity => false;
    public DataTemplateSelector ActivitiesTemplateSelector { get; } = new ActivitiesTemplateSelector();
    public int MaxAttachedMediaCount => 10;
    public int DocumentsAttachedCount => AttachedMedias.Count;
    /// <summary>
    /// Format argument {0} is the current count and {1} is the maximum. For example, 3 items give
    /// the arguments 3 and 10. The value is computed on each read, so
    /// OnAttachedMediasCollectionChanged raises it again.
    /// </summary>
    public string DocumentsAttachedCountStr => string.Format(ResourcesProvider.GetString("STE_LABEL_DOCUMENTS_ATTACHED_NUMBER"), DocumentsAttachedCount, MaxAttachedMediaCount);
    public IIncidentItem? Incident
    {
        get { return _incident; }
        set { SetProperty(ref _incident, value); }
    }

    public string? SubTitle
    {
        get { return _subTitle; }
        set { SetProperty(ref _subTitle, value); }
    }

    public bool CanNavigateToEntity
    {
        get { return _canNavigateToEntity; }
        set { SetProperty(ref _canNavigateToEntity, value); }
    }

    /// <summary>
    /// The claims service is asked again on every read. EditMediaCommand checks the same privilege
    /// id.
    /// </summary>
    public bool CanAddMediaCommand => IsPrivilegeGranted("{173A881F-22FA-4F95-AA74-5686DC604F3A}");

    public bool CanNavigateToMap
    {
        get { return _canNavigateToMap; }
        set { SetProperty(ref _canNavigateToMap, value); }
    }

    public bool HasProcedurePrivilege
    {
        get { return _hasProcedurePrivilege; }
        set { SetProperty(ref _hasProcedurePrivilege, value); }
    }

    public bool CanStartContinueProcedure
    {
        get { return _canStartContinueProcedure; }
        set { SetProperty(ref _canStartContinueProcedure, value); }
    }

    public bool HasActiveProcedure
    {
        get { return _hasActiveProcedure; }
        set { SetProperty(ref _hasActiveProcedure, value); }
    }

    public bool IsProcedureStarted
    {
        get { return _isProcedureStarted; }
        set { SetProperty(ref _isProcedureStarted, value); }
    }

    public bool IsProcedureCompleted
    {
        get { return _isProcedureCompleted; }
        set { SetProperty(ref _isProcedureCompleted, value); }
    }

    public bool IsProcedureInterrupted
    {
        get { return _isProcedureInterrupted; }
        set { SetProperty(ref _isProcedureInterrupted, value); }
    }
    public ObservableRangeCollection<ActivityItem> LatestActivityItems
    {
        get => _latestActivityItems;
        set => SetProperty(ref _latestActivityItems, value);
    }

    public bool CanAddComment
    {
        get { return _canAddComment; }
        set { SetProperty(ref _canAddComment, value); }
    }
    public bool CanSeeAttachedDocuments
    {
        get => _canSeeAttachedDocuments;
        set => SetProperty(ref _canSeeAttachedDocuments, value);
    }

    public ObservableRangeCollection<MediaItem> AttachedMedias
    {
        get => _attachedMedias;
        set => SetProperty(ref _attachedMedias, value);
    }
	
    public bool IsRefreshingLatestActivities
    {
        get => _isRefreshingLatestActivities;
        set => SetProperty(ref _isRefreshingLatestActivities, value);
    }
    public bool IsRefreshingDocuments
    {
        get => _isRefreshingDocuments;
        set => SetProperty(ref _isRefreshingDocuments, value);
    }
    /// <summary>
    /// This is true while at least one item still has IsUploading set. AttachDocumentAsync clears
    /// the flag on the item it matches and raises this property in its finally block.
    /// </summary>
    public bool IsUploading => AttachedMedias.Any(mediaItem => mediaItem.IsUploading);
	public IActionCommand EditProcedureCommand { get; }
    public IAsyncCommand ExpandLatestActivityCmd { get; }

    public IActionCommand SelectLocationCommand { get; }
    public IActionCommand NavigateToMapCommand { get; }
    public IActionCommand? StartContinueProcedureCommand { get; }
    public IActionCommand AddCommentCmd { get; }
    public IAsyncCommand AddMediaCommand { get; }
    public ExtendedCommand<MediaItem> EditMediaCommand { get; }
    public ExtendedCommand<MediaItem> RemoveMediaCommand { get; }
    public IAsyncCommand<MediaItem> SelectMediaCommand { get; }
    /// <summary>
    /// SetManagedItem fills this from the incident's location entity before the refreshes start.
    /// EvaluateCanNavigateToMap and OnNavigateToMapCommandExecute read it.
    /// </summary>
    private ObservableCollection<IEntity>? IncidentMapLinks { get; set; }

    /// <summary>
    /// This is null when the claims service has no user id. RefreshIncident compares the incident
    /// owner with it.
    /// </summary>
    private Guid? LoggedUser => _userIdentityClaimsService.UserId;
    private bool IsPrivilegeGranted(string id) => _userIdentityClaimsService.HasPrivilege(id);

    /// <summary>
    /// The constructor only stores services, builds the commands and wires the incident event
    /// stream. No incident data is loaded until SetManagedItem is called.
    /// </summary>
    public IncidentOverviewWidgetViewModel(IWorkspaceSecurityCenterClient scClient, IUserIdentityClaimsService userIdentityClaimsService,
                                           IAlarmService alarmService, IIncidentActionsService incidentActionsService,
                                           IPageDialogService pageDialogService, IIncidentProvider incidentProvider,
                                           INavigationService navigationService, IMapService mapService, IWorkspace workspace,
                                           IExternalModuleActionService<DrawerContext> externalModuleActionService, IMCIncidentApiService incidentApiService,
                                           IIncidentEventsService incidentEventsService, IActivitiesBuilderService activitiesBuilderService,
                                           IIncidentEventsReceiver incidentEventsReceiver, IAvailableFeaturesService availableFeaturesService,
                                           IMediaService mediaService, IToastMessageService toastMessageService, IImageProcessingService imageProcessingService,
                                           IDeviceDisplayInfoService deviceDisplayInfoService, ILogger<IncidentOverviewWidgetViewModel> logger,
                                           IThreadService threadService, ICommandBuilder commandBuilder) :
        base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
    {
        _alarmService = alarmService;
        _incidentActionsService = incidentActionsService;
        _userIdentityClaimsService = userIdentityClaimsService;
        _pageDialogService = pageDialogService;
        _incidentProvider = incidentProvider;
        _navigationService = navigationService;
        _mapService = mapService;
        _workspace = workspace;
        _incidentApiService = incidentApiService;
        _incidentEventsService = incidentEventsService;
        _activitiesBuilderService = activitiesBuilderService;
        _incidentEventsReceiver = incidentEventsReceiver;
        _availableFeaturesService = availableFeaturesService;
        _mediaService = mediaService;
        _toastMessageService = toastMessageService;
        _imageProcessingService = imageProcessingService;
        _deviceDisplayInfoService = deviceDisplayInfoService;
        _threadService = threadService;

        // Unlike the commands below, this one is built without ThatObservesProperty, so no
        // property is registered as a trigger for re-checking HasProcedurePrivilege.
        EditProcedureCommand = commandBuilder.Build(() => OnEditProcedureCmdExecute(), () => this.HasProcedurePrivilege);
        ExpandLatestActivityCmd = commandBuilder.Build(async () => await OnExpandLatestActivityCmdExecute());
        // RefreshIncident sets CanNavigateToEntity. Observing it makes the command check whether
        // it can run again whenever the value changes, and the same applies to the next three
        // commands.
        SelectLocationCommand = commandBuilder.ThatObservesProperty(() => this.CanNavigateToEntity)
                                              .Build(() => OnSelectLocationCommandExecute(), () => this.CanNavigateToEntity);
        NavigateToMapCommand = commandBuilder.ThatObservesProperty(() => this.CanNavigateToMap)
                                             .Build(() => OnNavigateToMapCommandExecute(), () => this.CanNavigateToMap);
        StartContinueProcedureCommand = commandBuilder.ThatObservesProperty(() => this.CanStartContinueProcedure)
                                                      .Build(() => OnStartContinueProcedureCommandExecute(), () => this.CanStartContinueProcedure);
        AddCommentCmd = commandBuilder.ThatObservesProperty(() => this.CanAddComment)
                                        .Build(() => OnAddCommentExecute(), () => this.CanAddComment);
        // This command opens the sheet built by GetAddMediaActions. Each entry starts its capture
        // work with FireAndForget, so capture, editing and upload go on beyond this command.
        AddMediaCommand = CreateCommandThatObserveAndChangeIsBusy(
                                        commandBuilder.ThatObservesProperty(() => this.CanAddMediaCommand),
                                        () => OnAddMediaCommandExecuteAsync(),
                                        () => this.CanAddMediaCommand);
        // Because IsBusy is observed, selecting a media item is blocked while an add, edit, remove
        // or open is running. A null item is rejected as well.
        SelectMediaCommand = commandBuilder.ThatObservesProperty(() => this.IsBusy)
                                            .Build<MediaItem>(async mediaItem => await OnSelectedMediaCommandExecute(mediaItem), CanExecuteOnSelectedMediaCommand);
        
        // Edit and Remove are handed to the fullscreen media page in
        // OnSelectedMediaCommandExecute. Both target methods catch their own exceptions, so errors
        // are logged there and do not escape the async void lambdas.
        EditMediaCommand = new ExtendedCommand<MediaItem>("STE_LABEL_EDIT",
                                                          // use async void to make explicit that the execution do not need to be awaited, very optimistic
                                                          async void (p) => await OnEditMediaItemCommandExecute(p),
                                                          CanEditMediaCommand);
        RemoveMediaCommand = new ExtendedCommand<MediaItem>("STE_LABEL_REMOVE",
                                                            async void (p) => await OnRemoveMediaCommandExecute(p),
                                                            CanRemoveMediaCommand);
        // On close, all three token sources are cancelled and recreated, because recreate defaults
        // to true.
        CloseRequested += OnIncidentWidgetCloseRequested;
        // This source exists from construction onward, so downloads that read the field have a
        // token even before the first reset.
        _downloadDocumentsCancellationToken = new CancellationTokenSource();

        // Only events whose IncidentId equals the loaded incident's Id get through, and events
        // that arrive before Incident is set are dropped. Each match recreates the latest-activity
        // token, which cancels the previous run, then builds the activity from that single event.
        _incidentEventObserver = Observable.FromEventPattern<EventHandler<IncidentEvent>, IncidentEvent>(
                                           handler => _incidentEventsReceiver.IncidentEventReceived += handler,
                                           handler => _incidentEventsReceiver.IncidentEventReceived -= handler)
                                           .Select(args => args.EventArgs)
                                           .Where(incidentEvent => Incident != null && incidentEvent?.IncidentId == Incident.Id)
                                           .Subscribe(incidentEvent => UpdateLatestActivityItem(incidentEvent, 
                                                                                                   ResetLatestActivityCancellationToken(recreate: true)
                                                                                                  ).FireAndForget());

        // This handler keeps the count and upload properties in step with additions and removals.
        AttachedMedias.CollectionChanged += OnAttachedMediasCollectionChanged;
    }

    /// <summary>
    /// All three properties are computed from the collection and do not raise notifications
    /// themselves, so they are raised here on every add, remove or clear.
    /// </summary>
    private void OnAttachedMediasCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        RaisePropertyChanged(nameof(IsUploading));
        RaisePropertyChanged(nameof(DocumentsAttachedCount));
        RaisePropertyChanged(nameof(DocumentsAttachedCountStr));
    }

    /// <summary>
    /// This cancels every pending refresh and download, and the recreated sources are used by any
    /// later restart.
    /// </summary>
    private void OnIncidentWidgetCloseRequested(object b, bool _)
    {
        ResetDocumentsCancellationToken();
        ResetIncidentCancellationToken();
        ResetLatestActivityCancellationToken();
    }

    /// <summary>
    /// All three reset methods follow the same pattern. Once IsDestroyed is true they return None
    /// and touch nothing. Otherwise they cancel and dispose the old source, then return a token
    /// from a new source when recreate is true, or None when it is false. In the false case the
    /// field still holds the disposed source, which is why only Destroy passes false.
    /// </summary>
    private CancellationToken ResetDocumentsCancellationToken(bool recreate = true)
    {
        // Pending callbacks, such as the event stream or incident property changes, can call in
        // after destruction. They get None and no new source is created.
        if (IsDestroyed)
        {
            return CancellationToken.None;
        }

        if (_downloadDocumentsCancellationToken != null)
        {
            // Passing false to Cancel makes every registered callback run even if one of them
            // throws, and any exceptions come back together in an AggregateException.
            _downloadDocumentsCancellationToken.Cancel(false);
            _downloadDocumentsCancellationToken.Dispose();
        }

        if (recreate)
        {
            _downloadDocumentsCancellationToken = new CancellationTokenSource();
            return _downloadDocumentsCancellationToken.Token;
        }

        return CancellationToken.None;
    }

    /// <summary>
    /// This works like ResetDocumentsCancellationToken for the latest-activity source. The incident
    /// event stream and SetManagedItem call it with recreate true.
    /// </summary>
    private CancellationToken ResetLatestActivityCancellationToken(bool recreate = true)
    {
        if (IsDestroyed)
        {
            return CancellationToken.None;
        }

        if (_latestActivityCancellationTokenSource != null)
        {
            _latestActivityCancellationTokenSource.Cancel(false);
            _latestActivityCancellationTokenSource.Dispose();
        }

        if (recreate)
        {
            _latestActivityCancellationTokenSource = new CancellationTokenSource();
            return _latestActivityCancellationTokenSource.Token;
        }

        return CancellationToken.None;
    }

    /// <summary>
    /// This works like ResetDocumentsCancellationToken for the RefreshIncident source.
    /// </summary>
    private CancellationToken ResetIncidentCancellationToken(bool recreate = true)
    {
        if (IsDestroyed)
        {
            return CancellationToken.None;
        }

        if (_incidentCancellationTokenSource != null)
        {
            _incidentCancellationTokenSource.Cancel(false);
            _incidentCancellationTokenSource.Dispose();
        }

        if (recreate)
        {
            _incidentCancellationTokenSource = new CancellationTokenSource();
            return _incidentCancellationTokenSource.Token;
        }

        return CancellationToken.None;
    }

    /// <summary>
    /// The handler removals sit inside the IncidentItem check, so they run only when an incident
    /// was actually loaded as an IncidentItem.
    /// </summary>
    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            if (_incidentProvider != null
                && Incident is IncidentItem incidentItem)
            {
                CloseRequested -= OnIncidentWidgetCloseRequested;
                AttachedMedias.CollectionChanged -= OnAttachedMediasCollectionChanged;
                _incidentProvider.Incidents.CollectionChanged -= IncidentsCollectionChanged;
                // The injected incident provider is disposed here and nowhere else in this class.
                _incidentProvider.Dispose();

                incidentItem.PropertyChanged -= OnIncidentPropertyChanged;
                incidentItem.ProcedureTypeChanged -= OnProcedureTypeChanged;

                // The document handlers were attached only if CanSeeAttachedDocuments was true in
                // SetManagedItem, and the same flag decides whether they are removed.
                if (CanSeeAttachedDocuments)
                {
                    incidentItem.DocumentAttached -= OnDocumentAttached;
                    incidentItem.DocumentDetached -= OnDocumentDetached;
                }
            }

            _incidentEventObserver?.Dispose();
            _incidentEventObserver = null;

            // These calls pass recreate false, which cancels outstanding work without creating new
            // sources. The reset methods do nothing once IsDestroyed is true, so they are called
            // before base.Destroy.
            ResetDocumentsCancellationToken(false);
            ResetLatestActivityCancellationToken(false);
            ResetIncidentCancellationToken(false);
        }

        base.Destroy(destroying);
    }

    /// <summary>
    /// Loads the incident for a map object or an incident item, then starts the three refreshes in
    /// the background. Calling it again cancels the previous load and its refreshes through the
    /// token resets.
    /// </summary>
    public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
    {
        await base.SetManagedItem(managedItem, entitiesPrivileges);
        // Resetting all three tokens here cancels work still running from a previously managed
        // item.
        CancellationToken incidentToken = ResetIncidentCancellationToken();
        CancellationToken documentsToken = ResetDocumentsCancellationToken();
        CancellationToken latestActivityToken = ResetLatestActivityCancellationToken();
        // Only the documents token is checked between the awaits below. A close or another
        // SetManagedItem resets that token and stops this method early. The other two tokens only
        // govern the refreshes started at the end.
        CancellationToken mainToken = documentsToken;

        if (mainToken.IsCancellationRequested)
        {
            return;
        }

        // This is awaited on every call. The result decides whether documents are shown and
        // whether videos are allowed.
        _attachedDocFeatureAvailable = await _availableFeaturesService.IsDocumentFeatureAvailableAsync();
        CanSeeAttachedDocuments = _attachedDocFeatureAvailable;
        _canAttachVideo = CanSeeAttachedDocuments;

        if (_incidentProvider != null)
        {
            await _incidentProvider.InitializeAsync(true);

            if (mainToken.IsCancellationRequested)
            {
                return;
            }

            // A map object carries the incident under its Incident property. Any other managed
            // item is cast to IIncidentItem, so a different type throws InvalidCastException here.
            Incident = await _incidentProvider.GetAsync(managedItem switch
            {
                McIncidentMapObject mapObject => mapObject.Incident.Id,
                _ => ((IIncidentItem)managedItem).Id
            });

            if (mainToken.IsCancellationRequested)
            {
                return;
            }

            // If the provider has no incident for this id, the method stops with no subscriptions
            // and no refreshes started.
            if (Incident == null)
            {
                return;
            }
            // This has to finish before RefreshIncident runs, because EvaluateCanNavigateToMap
            // reads IncidentMapLinks.
            IncidentMapLinks = await GetLinkedEntities(Incident.LocationEntity);

            if (mainToken.IsCancellationRequested)
            {
                return;
            }

            // The incident is cast to the concrete IncidentItem type here, so another
            // IIncidentItem implementation throws at this point.
            var actions = await _incidentActionsService.GetActions((IncidentItem)Incident);

            if (mainToken.IsCancellationRequested)
            {
                return;
            }

            // When actions is null, the current secondary actions are left as they are. Otherwise
            // they are replaced in full.
            if (actions != null)
            {
                SecondaryActions.Clear();
                SecondaryActions.AddRange(actions, NotifyCollectionChangedAction.Add);
            }

            // The handlers are attached only after every awaited step has passed its cancellation
            // check. They restart RefreshIncident on incident changes, close the widget when the
            // provider list empties and keep the document list in sync.
            if (Incident is IncidentItem incidentItem)
            {
                incidentItem.PropertyChanged += OnIncidentPropertyChanged;
                incidentItem.ProcedureTypeChanged += OnProcedureTypeChanged;
                _incidentProvider.Incidents.CollectionChanged += IncidentsCollectionChanged;

                if (CanSeeAttachedDocuments)
                {
                    incidentItem.DocumentAttached += OnDocumentAttached;
                    incidentItem.DocumentDetached += OnDocumentDetached;
                }
            }

            // fire and forget
            RefreshIncident(incidentToken).FireAndForget();
            // No event is passed, so UpdateLatestActivityItem takes the full-fetch branch for the
            // whole incident.
            UpdateLatestActivityItem(token: latestActivityToken).FireAndForget();
            RefreshDocumentsAsync(documentsToken).FireAndForget();
        }
    }

    /// <summary>
    /// A null entity returns null. An area entity that passes both checks below has its Link looked
    /// up as a map id in EntityCache, which gives a one-element collection. Any other entity asks
    /// for its linked maps.
    /// </summary>
    private async Task<ObservableCollection<IEntity>?> GetLinkedEntities(IEntity? entity)
    {
        if (entity == null)
            return null;
        // Both the EntityType string and the IAreaEntity interface have to match before Link is
        // used as a map id.
        if (entity.EntityType == "Areas" && entity is IAreaEntity area)
        {
            Guid mapId = area.Link;
            var mapEntity = await EntityCache.GetEntityAsync<IMapEntity>(mapId);
            return new ObservableCollection<IEntity>() {mapEntity};
        }

        return await entity.GetLinkedMapsAsync();
    }

    /// <summary>
    /// The attach work runs in the background, and any exception is logged together with the
    /// document id.
    /// </summary>
    private void OnDocumentAttached(object? sender, Guid documentId)
    {
        AttachDocumentAsync(documentId).OnException(ex => Logger.LogError(ex, "Exception thrown while adding attached document {documentId} to the incident", documentId)).FireAndForget();
    }

    /// <summary>
    /// The item is looked up by DocumentId on the calling thread, and the removal runs on the main
    /// thread. If Remove returns false, for example because the item is already gone, the lambda
    /// throws and OnException logs it. An unknown id is only logged at debug level.
    /// </summary>
    private void OnDocumentDetached(object? sender, Guid documentId)
    {
        try
        {
            MediaItem? document = AttachedMedias.FirstOrDefault(b => b.DocumentId == documentId);
            if (document != null)
            {
                _threadService.InvokeOnMainThreadAsync(() =>
                {
                    if (!AttachedMedias.Remove(document))
                        throw new ApplicationException("Remove operation failed");
                }).OnException(ex => Logger.LogError(ex, "Error occured while detaching document with id {id}", documentId)).FireAndForget();
            }
            else
            {
                Logger.LogDebug("Detached document with id {documentId} is not in the list of attached media", documentId);
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error occurred while detaching document");
        }
    }

    /// <summary>
    /// Raised for any change to the provider's incident list. Only an empty list asks the base
    /// class to close the widget.
    /// </summary>
    private void IncidentsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Request closing the widget when there is no more incident to show
        if (_incidentProvider.Incidents.Count == 0)
        {
            OnCloseRequested(true);
        }
    }

    /// <summary>
    /// Any property change on the incident starts a new RefreshIncident. The reset cancels the run
    /// in progress, so in a burst of changes only the newest run passes its checks and writes the
    /// later flags.
    /// </summary>
    private void OnIncidentPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // fire and forget
        RefreshIncident(ResetIncidentCancellationToken()).OnException(ex =>
                                                                          Logger.LogError(ex, "Exception thrown while refreshing incidents")).
                                                          FireAndForget();
    }

    /// <summary>
    /// A change of procedure type needs the same recomputation of procedure flags as a property
    /// change.
    /// </summary>
    private void OnProcedureTypeChanged(object? sender, EventArgs e)
    {
        // fire and forget
        RefreshIncident(ResetIncidentCancellationToken()).OnException(ex => 
                                                                          Logger.LogError(ex, "Exception thrown while refreshing incidents")).
                                                          FireAndForget();
    }

    /// <summary>
    /// IsBusy is the property the command observes, so the check runs again when a media operation
    /// starts or ends.
    /// </summary>
    private bool CanExecuteOnSelectedMediaCommand(MediaItem mediaItem)
    {
        return !IsBusy && (mediaItem is not null);
    }

    /// <summary>
    /// Removing needs the item to be loaded, present in AttachedMedias and the remove privilege.
    /// Editing below uses the same checks with the add-media privilege id.
    /// </summary>
    private bool CanRemoveMediaCommand(MediaItem mediaItem) =>
        !mediaItem.IsLoading && AttachedMedias is not null && AttachedMedias.Contains(mediaItem) && IsPrivilegeGranted("{A0C048C9-95B2-42AB-805D-1F1B2D7918DD}");
    private bool CanEditMediaCommand(MediaItem mediaItem) =>
        !mediaItem.IsLoading && AttachedMedias is not null && AttachedMedias.Contains(mediaItem) && IsPrivilegeGranted("{173A881F-22FA-4F95-AA74-5686DC604F3A}");

    /// <summary>
    /// Opens the edit page and waits for a pair of flags from it. An upload or update starts when
    /// Item1 is true and either Item2 is true or the item is still a new upload. For example, a new
    /// item with a result of (true, false) is uploaded, while an existing item with the same result
    /// is not.
    /// </summary>
    private async Task OnEditMediaItemCommandExecute(MediaItem mediaItem, bool isAddingAttachMedia = false)
    {
        IsBusy = true;
        try
        {
            var pageParameters = new MediaItemEditPageParameters
            {
                MediaItem = mediaItem,
                IsMediaItemNameUnique = IsMediaItemNameUnique,
                IsMediaItemBeingAdded = isAddingAttachMedia
            };
            ValueTuple<bool, bool>? editResult = (await _navigationService.NavigateAsyncWithResult<ValueTuple<bool, bool>>(
                                                    MediaItemEditPage.Id, pageParameters)).Result;
            if (editResult.HasValue && editResult.Value.Item1 && (editResult.Value.Item2 || mediaItem.IsUploading))
            {
                // SendDocumentAsync reads IsModifying to choose between update and upload. An item
                // that already has a server DocumentId is updated in place. An item whose
                // DocumentId is Guid.Empty is inserted into the list and uploaded.
                mediaItem.IsModifying = mediaItem.DocumentId != Guid.Empty;
                // The send below is not awaited, so IsBusy clears as soon as the page closes. The
                // item's IsUploading flag, not IsBusy, tracks the transfer.
                var documentUpload = new DocumentUpload
                {
                    Name = mediaItem.Name,
                    Description = mediaItem.Description ?? string.Empty,
                    File = mediaItem.RawBytes!, // mediaItem.RawBytes cannot be null at this point because the media is modified in the add media flow, in that case the check mediaItem.IsUploading fails
                    DocumentType = mediaItem.MediaType,
                    Extension = mediaItem.Extension
                };

                // fire and forget
                SendDocumentAsync(mediaItem, documentUpload).FireAndForget();
            }
        }
        catch (Exception ex)
        {
            // The error is logged with the incident id.
            Logger.LogError(ex, "Exception thrown while editing a media item from incident {IncidentId}", Incident.Id);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Every other item is compared by reference, so the item being edited never clashes with its
    /// own name. The != operator compares names ordinally, without extensions. For example,
    /// renaming "document1" to "document2" returns false when another item is already called
    /// "document2".
    /// </summary>
    private bool IsMediaItemNameUnique(MediaItem mediaItem, string newName)
    {
        var uniqueName = true;
        foreach (var media in AttachedMedias)
        {
            if (media != mediaItem)
            {
                uniqueName = uniqueName && media.Name != newName;
            }
        }
        return uniqueName;
    }

    /// <summary>
    /// The header and subtitle are written before the first await, so even a run that is later
    /// cancelled updates them. The remaining flags are written only by a run that passes the checks
    /// after each await.
    /// </summary>
    private async Task RefreshIncident(CancellationToken token)
    {
        // There is no space before the parenthesis. For example, the name "Leak" with DisplayId 42
        // gives "Leak(42)".
        Header = Incident!.Name + "(" + Incident.DisplayId + ")";
        SubTitle = string.IsNullOrEmpty(Incident.OwnerName)
                     ? Incident.StateName
                     : Incident.StateName + " (" + Incident.OwnerName + ")";

        // This waits for the widget builders. A newer run cancels this token, so this run stops
        // before it overwrites the newer run's flags.
        CanNavigateToEntity = await EvaluateCanNavigateToEntityAsync(Incident);

        if (token.IsCancellationRequested)
        {
            return;
        }

        CanNavigateToMap = EvaluateCanNavigateToMap();

        // Evaluate action can be done
        CanAddComment = IsPrivilegeGranted("{269B79D9-003D-4647-BA58-605D03B1CAD3}");
        HasProcedurePrivilege = IsPrivilegeGranted("{F0BDEB0B-4696-4655-97D2-6368B45899FA}");
        // Interrupted means a current step is set, is not Guid.Empty and is not the final step,
        // while the state is Closed or Solved. For example, step S with state Solved is
        // interrupted, the final step with state Closed is completed, and step S with state
        // InProgress is neither.
        IsProcedureInterrupted = (Incident.CurrentStepId.HasValue && Incident.CurrentStepId != Guid.Empty && Incident.CurrentStepId != DynamicSopFinalStep) &&
                                 (Incident.StateId == StateGuids.Closed || Incident.StateId == StateGuids.Solved);
        // Completed is defined so that it can never be true together with Interrupted, because it
        // starts with !IsProcedureInterrupted. It needs a current step, plus either the final step
        // or a Solved or Closed state.
        IsProcedureCompleted = !IsProcedureInterrupted &&
                                 (Incident.CurrentStepId.HasValue && Incident.CurrentStepId != Guid.Empty) &&
                                 (Incident.CurrentStepId == DynamicSopFinalStep ||
                                 Incident.StateId == StateGuids.Solved ||
                                 Incident.StateId == StateGuids.Closed);
        // A procedure counts as active when it has a non-empty procedure id and is not completed.
        HasActiveProcedure = Incident.ProcedureId.HasValue && Incident.ProcedureId != Guid.Empty && !IsProcedureCompleted;
        // Starting or continuing needs the procedure privilege, no owner or ownership by the
        // logged-in user, an active procedure that is not interrupted, and a current step that is
        // set.
        CanStartContinueProcedure = HasProcedurePrivilege &&
                                    (Incident.OwnerId is null || Incident.OwnerId == LoggedUser) &&
                                    !IsProcedureInterrupted && HasActiveProcedure &&
                                    Incident.CurrentStepId.HasValue && Incident.CurrentStepId != Guid.Empty;

        // Every returned event is cast to StateChangedEvent, so a different event type here throws
        // InvalidCastException.
        var incidentEvents = await _incidentEventsService.GetEvents(Incident.Id,IncidentEventType.StateChanged);
        var hasTransitionedToInProgress = incidentEvents.Any(state =>
            ((StateChangedEvent)state).StateId == StateGuids.InProgress);

        if(token.IsCancellationRequested)
        {
            return;
        }

        // The procedure counts as started once the incident has ever moved to InProgress, or when
        // its current state is anything other than New.
        IsProcedureStarted = hasTransitionedToInProgress || Incident.StateId != StateGuids.New;
    }

    /// <summary>
    /// With an event, only that one event is turned into an activity. Without one, the latest
    /// activity for the whole incident is built from fetched data. Either way the displayed list
    /// holds at most one item afterwards.
    /// </summary>
    private async Task UpdateLatestActivityItem(IncidentEvent? incidentEvent = null, CancellationToken token = default)
    {
        ActivityItem? latestActivity;

        IsRefreshingLatestActivities = true;

        // Check if we need to use incidentEvent based version or full fetch approach.
        if (incidentEvent is not null)
        {
            // ObjectToList wraps the single event so it can go to the list-based builder, and the
            // first built item is used.
            IEnumerable<ActivityItem>? builtActivity = await _activitiesBuilderService.BuildAsync(incidentEvent.ObjectToList(), true);
            latestActivity = builtActivity?.FirstOrDefault();
        }
        else
        {
            // if no incidentEvent provided, Builds latest activities from fetched incidentEvents data for an incident. 
            latestActivity = await _activitiesBuilderService.BuildLatestActivityForIncidentAsync(Incident!.Id);
        }

        // A cancelled run leaves IsRefreshingLatestActivities set to true. The newer run that
        // cancelled it set the flag itself and will clear it.
        if(token.IsCancellationRequested)
        {
            return;
        }

        if (latestActivity is not null)
        {
            // The list is updated on the main thread. Assigning a fresh copy to
            // LatestActivityItems raises PropertyChanged, so bindings pick up a new collection
            // instead of relying on Clear and Add notifications.
            _threadService.InvokeOnMainThreadAsync(() =>
            {
                _latestActivityItems.Clear();
                _latestActivityItems.Add(latestActivity);
                IsRefreshingLatestActivities = false;
                LatestActivityItems = new ObservableRangeCollection<ActivityItem>(_latestActivityItems);
            }).OnException(exc => Logger.LogError(exc, "Error occured when updating latest activity"))
            .FireAndForget();
        }
        else
        {
            // When no activity could be built, the previous item stays on display and only the
            // refreshing flag is cleared.
            Logger.LogWarning("Failed to create ActivityItem for IncidentEventType: {incidentEventType}", incidentEvent?.Type);
            IsRefreshingLatestActivities = false;
        }
    }

    /// <summary>
    /// Replaces the whole attached list with the server's documents. Nothing happens when documents
    /// are not visible.
    /// </summary>
    private async Task RefreshDocumentsAsync(CancellationToken token)
    {
        if (!CanSeeAttachedDocuments)
        {
            return;
        }

        IsRefreshingDocuments = true;
        // The list is cleared on the calling thread before the fetch, so the old items disappear
        // even if the fetch then fails.
        AttachedMedias.Clear();

        try
        {
            // WithCancellation lets the token abandon this await. The resulting
            // OperationCanceledException is not caught by the filter below, so it leaves the
            // method.
            IList<AttachedDocument>? docs = await _incidentApiService.GetDocumentsAsync(Incident!.Id).WithCancellation(token);
            if(token.IsCancellationRequested)
            {
                return;
            }

            if (docs != null)
            {
                // AddDocument inserts at index 0, so walking the list in reverse keeps the server
                // order. For example, [A,B,C] is reversed to C, B, A, and the inserts give
                // [A,B,C].
                IEnumerable<AttachedDocument> orderedDocs = ((IEnumerable<AttachedDocument>)docs).Reverse();
                foreach (AttachedDocument doc in orderedDocs)
                {
                    AddDocument(doc);
                }
            }


        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Logger.LogError(ex, "An error occurred while fetching documents");
        }
        finally
        {
            IsRefreshingDocuments = false;
        }
    }
    /// <summary>
    /// Fetches the whole document list again and picks the entry whose id matches. Single throws,
    /// and the error is logged, when there is no such entry or more than one. A local item whose
    /// FullName equals the server name is completed in place. Otherwise a new item is added.
    /// </summary>
    private async Task AttachDocumentAsync(Guid documentId)
    {
        try
        {
            IList<AttachedDocument>? documentsData = await _incidentApiService.GetDocumentsAsync(Incident.Id);
            if (documentsData == null)
                throw new ArgumentException($"No document for incident Id {Incident.Id} could be found");

            AttachedDocument addedDocumentData = documentsData.Single(document => document.Id == documentId);
            MediaItem? uploadedDocument = AttachedMedias.FirstOrDefault(media => media.FullName == addedDocumentData.Name);
            if(uploadedDocument != null)
            {
                uploadedDocument.DocumentId = documentId;
                uploadedDocument.DateModified = addedDocumentData.LastTimeModified;
                // From here on the local name is the server name without its extension.
                uploadedDocument.Name = Path.GetFileNameWithoutExtension(addedDocumentData.Name);

                // A newly uploaded video has no ImageSource, because AddMedia builds previews only
                // for pictures, so its thumbnail is fetched here.
                if (uploadedDocument.MediaType == MediaType.Video)
                    await DownloadVideoThumbnailAsync(uploadedDocument);

                uploadedDocument.IsUploading = false;
            }
            else
            {
                // No local upload matched this document, for example because it was attached from
                // somewhere else, so it is added as a new item after the current names are logged.
                string attachedMedias = string.Join(",", AttachedMedias.Select(x => x.FullName + $" (Id: {x.DocumentId})"));
                Logger.LogDebug("Attached media: {attachedMedias}.{EnvironmentNewLine} New media to attach: {Name} {Id}", attachedMedias, Environment.NewLine, addedDocumentData.Name, addedDocumentData.Id);
                AddDocument(addedDocumentData);
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "An error occurred while attaching a document");
        }
        finally
        {
            RaisePropertyChanged(nameof(IsUploading));
        }
    }
    /// <summary>
    /// Fetches a 256 by 256 thumbnail and uses it as both the image and the RawBytes of the item.
    /// The video bytes held before are replaced.
    /// </summary>
    private async Task DownloadVideoThumbnailAsync(MediaItem mediaItem)
    {
        mediaItem.IsDownloading = true;
        var rawData = await _incidentApiService.GetDocumentAsync(Incident.Id, mediaItem.DocumentId, _downloadDocumentsCancellationToken!.Token, ThumbnailLinearResolution, ThumbnailLinearResolution, true);
        mediaItem.IsDownloading = false;
        mediaItem.ImageSource = rawData.ToImageSource();
        mediaItem.RawBytes = rawData;
    }
    /// <summary>
    /// Documents of an unknown file type, videos when video is not allowed and archived documents
    /// are skipped. Any other document is inserted at the top straight away with IsDownloading set,
    /// while its thumbnail loads in the background.
    /// </summary>
    private void AddDocument(AttachedDocument doc)
    {
        MediaType? expectedMediaType = doc.FileType.GetDocumentType();
        if (!expectedMediaType.HasValue)
        {
            return;
        }
        if (expectedMediaType == MediaType.Video && !_canAttachVideo)
        {
            return;
        }
        if (doc.IsArchived)
        {
            return;
        }
        // The thumbnail request starts before the item is inserted. The continuation looks the
        // item up by DocumentId, so it finds the item once the insert has happened. Reading Result
        // rethrows any download error into the fire-and-forget task.
        _incidentApiService.GetDocumentAsync(Incident.Id, doc.Id, _downloadDocumentsCancellationToken!.Token, ThumbnailLinearResolution, ThumbnailLinearResolution, true).
                                    ContinueWith(getDocumentAsyncTask =>
                            {
                                var uploadedDocument = AttachedMedias.FirstOrDefault(media => media.DocumentId == doc.Id);
                                if (uploadedDocument != null)
                                {
                                    uploadedDocument.IsUploading = false;
                                    uploadedDocument.IsDownloading = false;
                                    uploadedDocument.RawBytes = getDocumentAsyncTask.Result;
                                    if (uploadedDocument.RawBytes != null)
                                        uploadedDocument.ImageSource = uploadedDocument.RawBytes.ToImageSource();
                                    else
                                        Logger.LogError("AddDocumentAsync received null data for doc {uploadedDocumentName}", uploadedDocument.FullName);
                                }
                            }).FireAndForget();

        // Add document to list
        var mediaItem = new MediaItem(null!)
        {
            DocumentId = doc.Id,
            Name = AttachedDocumentTypeExtension.ContainsExtension(doc.Name, doc.FileType.GetFileExtension())
                ? Path.GetFileNameWithoutExtension(doc.Name)
                : doc.Name,
            Extension = doc.FileType.GetFileExtension(),
            Description = doc.Description,
            DateModified = doc.LastTimeModified,
            IsInflated = doc.Size < InflatableSizeThresholdInBytes,
            IsDownloading = true,
            MediaType = expectedMediaType.Value
        };

        // The insert runs on the main thread. A server name that already carries its extension is
        // shortened, so "photo.jpg" of type jpg becomes "photo", while "photo" stays as it is.
        _threadService.InvokeOnMainThread(() => AttachedMedias.Insert(0, mediaItem));
    }

    /// <summary>
    /// Coordinates are enough to allow the map. A location that is itself a map or an area gives
    /// false. Any other location gives true only when it has at least one linked map.
    /// </summary>
    private bool EvaluateCanNavigateToMap()
    {
        if (Incident.GeoCoordinate != null)
            return true;

        if (Incident.LocationEntity != null)
        {
            switch (Incident.LocationEntity)
            {
                case IMapEntity:
                case IAreaEntity:
                    return false;
                default:
                    return IncidentMapLinks is { Count: > 0 };
            }
        }
        return false;
    }

    /// <summary>
    /// Asks each registered widget builder, one after another, whether it supports a monitoring
    /// view of the location entity, and returns true at the first builder that does. It returns
    /// false when there is no location or no builder supports it.
    /// </summary>
    private async Task<bool> EvaluateCanNavigateToEntityAsync(IIncidentItem item)
    {
        if (item.LocationEntity == null)
        {
            return false;
        }

        var widgetBuilders = _workspace.Components.Get<IWidgetBuilder>();
        if (widgetBuilders != null)
        {
            foreach (var widget in widgetBuilders)
            {
                var widgetViewContext =
                    new WidgetViewContext(item.LocationEntity!, EntityCache, null) { TaskPurpose = UserTaskPurpose.Monitoring };
                if (await widget.IsSupported(widgetViewContext))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void OnSelectLocationCommandExecute()
    {
        var navigationParameter = (object)Incident.LocationEntity!;
        // For an alarm location, navigation goes to its first active alarm instead. With no active
        // alarm the parameter becomes null and nothing happens.
        if (Incident.LocationEntity is IAlarmEntity alarmEntity)
        {
            var alarm = _alarmService.GetEntityActiveAlarms(alarmEntity)?.FirstOrDefault();
            navigationParameter = alarm;
        }

        if (navigationParameter != null && CanNavigateToEntity)
        {
            OnNavigationRequested(new object[] { navigationParameter });
        }
    }

    /// <summary>
    /// When the widget was opened from a map object, that object is centered on the current map.
    /// Otherwise a modal map page opens on the first linked map, or Guid.Empty when there is none,
    /// zoomed to the incident and limited to the incident provider's objects.
    /// </summary>
    private async void OnNavigateToMapCommandExecute()
    {
        if (ManagedItem is McIncidentMapObject mapObject)
        {
            _mapService.CenterMapObjectFromWidget(mapObject);
        }
        else
        {
            var pageParameters = new MapParameters
            {
                MapId = IncidentMapLinks?.FirstOrDefault()?.Id ?? Guid.Empty,
                ZoomedEntity = Incident.Id,
                MapObjectProviderTypeFilter = MapObjectProviders
            };
            await _navigationService.NavigateAsync(Lantedor.Mobile.Interfaces.Pages.Map.Id, pageParameters, isPushModal: true);
        }
    }

    /// <summary>
    /// If the procedure has not started, the incident is first moved to InProgress, and a null
    /// response from that command cancels the navigation. A procedure that has already started
    /// opens the procedures page directly.
    /// </summary>
    private async void OnStartContinueProcedureCommandExecute()
    {
        if (!IsProcedureStarted && await _incidentApiService.SendIncidentCommand(new ChangeStateCommand(Incident.Id, StateGuids.InProgress)) is null)
        {
            return;
        }

        await _navigationService.NavigateAsync(Pages.Pages.Procedures.Id, new ProceduresParameters(Incident.Id));
    }

    /// <summary>
    /// A completed procedure asks for confirmation first. If confirmed, a Previous step answer
    /// reopens it. An interrupted procedure is moved back to InProgress, and a null response
    /// aborts. When the procedure is not completed, confirmation stays null and the page always
    /// opens. Completed and interrupted are never true together, so cancelling the dialog does
    /// nothing.
    /// </summary>
    private async void OnEditProcedureCmdExecute()
    {
        bool displayPage = true;
        bool? confirmation = IsProcedureCompleted ? 
                             await _pageDialogService.DisplayAlertAsync(ResourcesProvider.GetString("STE_LABEL_EDIT_PROCEDURE"),
                                                                   ResourcesProvider.GetString("STE_MESSAGE_INFO_EDIT_PROCEDURE"),
                                                                   ResourcesProvider.GetString("STE_LABEL_EDIT"),
                                                                   ResourcesProvider.GetString("STR_CANCEL"))
                             : null; 
        if(confirmation.HasValue) { 
            displayPage = confirmation.Value; 
        }
        if (displayPage && IsProcedureCompleted)
        {
            await _incidentApiService.SendIncidentCommand(new AnswerProcedureStepCommand(Incident.Id, ProcedureStepActionType.Previous, Guid.Empty,""));
        }
        if (IsProcedureInterrupted && await _incidentApiService.SendIncidentCommand(new ChangeStateCommand(Incident.Id, StateGuids.InProgress)) is null)
        {
            return;
        }
        if (displayPage)
        {
            await _navigationService.NavigateAsync(Pages.Pages.Procedures.Id, new ProceduresParameters(Incident.Id));
        }
    }

    private async Task OnExpandLatestActivityCmdExecute()
    {
        await _navigationService.NavigateAsync(Pages.Pages.LatestActivity.Id, new LatestActivityParameters(Incident.Id));
    }

    /// <summary>
    /// The comment popup limits input to 1024 characters and checks it with Validate. A null or
    /// empty result sends nothing, and the command's result is not read.
    /// </summary>
    private async void OnAddCommentExecute()
    {
        var result = await _navigationService.NavigateAsyncWithResult<string>(InputTextPopup.Id,
                                                                              new Lantedor.Mobile.Windows.Controls.Pages.Popups.InputTextPopupPageParameters
                                                                              {
                                                                                  ConfirmationText = ResourcesProvider.GetString("STR_SEND"),
                                                                                  Title = ResourcesProvider.GetString("STE_MESSAGE_INFO_ENTER_COMMENT"),
                                                                                  MaxLength = 1024,
                                                                                  ValidationFunction = text =>
                                                                                                        {
                                                                                                            return text!.Validate().IsValid;
                                                                                                        }
                                                                              });
        string comment = result.Result;
        if (!string.IsNullOrEmpty(comment))
        {
            var command = new AddCommentCommand(Incident.Id, comment);
            await _incidentApiService.SendIncidentCommand(command);
        }
    }

    private async Task OnAddMediaCommandExecuteAsync()
    {
        var actions = GetAddMediaActions();
        await _pageDialogService.DisplayActionSheetAsync(ResourcesProvider.GetString("STE_LABEL_ADD_DOCUMENT"),
                                                         ResourcesProvider.GetString("STR_CANCEL"),
                                                         default,
                                                         actions);
    }

    /// <summary>
    /// This only asks the server to detach the document. The item leaves the list later, when the
    /// DocumentDetached event reaches OnDocumentDetached. A false result or an exception shows the
    /// failure toast.
    /// </summary>
    private async Task OnRemoveMediaCommandExecute(MediaItem mediaItem)
    {
        IsBusy = true;
        try
        {
            if (!await _incidentApiService.DetachDocumentAsync(Incident.Id, mediaItem.DocumentId))
                _toastMessageService.DisplayShortToast(ResourcesProvider.GetString("STE_LABEL_OPERATION_FAILED"));
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Exception thrown while removing a media item from incident");
            _toastMessageService.DisplayShortToast(ResourcesProvider.GetString("STE_LABEL_OPERATION_FAILED"));
        }
        finally
        {
            IsBusy = false;
        }
    }
    /// <summary>
    /// The live AttachedMedias collection and the index of the selected item are passed to the
    /// page. Inflation starts before navigation, so full images load while the page opens.
    /// </summary>
    private async Task OnSelectedMediaCommandExecute(MediaItem mediaItem)
    {
        Logger.LogDebug("OnSelectedMediaCommandExecute called for doc {mediaItemName}", mediaItem.FullName);
        IsBusy = true;

        try
        {
            var parameters = new FullscreenMediaParameters
            {
                MediaItems = AttachedMedias,
                SelectedIndex = AttachedMedias.IndexOf(mediaItem),
                Commands = new List<ExtendedCommand<MediaItem>>{ RemoveMediaCommand, EditMediaCommand }
            };

            InflateImages(parameters.SelectedIndex);
            await _navigationService.NavigateAsync(FullscreenMedia.Id, parameters, isPushModal: true);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Exception thrown while attempting to navigate to FullscreenMediaPage");
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// The selected item is requested first, then every other item in list order, skipping items
    /// already inflated. Each full-size request, with null size and false as the last argument,
    /// runs in the background, and its continuation rethrows download errors through Result. An
    /// index of -1, when the item is not in the list, makes ElementAt throw, and that is caught and
    /// logged here.
    /// </summary>
    private void InflateImages(int firstIndexToInflate = 0)
    {
        if (!AttachedMedias.Any())
            return;

        try
        {
            // Inflate following :
            // First issue the inflation from clicked document, it is expected to be closer to the state when the 
            // user may response second. After this is done, inflate media after index of clicked one
            // once this is done we can start inflating the media before index of clicked one, this should be 
            // useful when user goes backward, and it has a lower priority than media after.
            MediaItem firstElement = AttachedMedias.ElementAt(firstIndexToInflate);
            List<MediaItem> mediasToInflate = new List<MediaItem>
                                              {
                                                  firstElement // First element
                                              }.Concat(AttachedMedias.Where(mediaElement => mediaElement != firstElement) // Next elements (not including first element)
                                              ).Where(mediaItem => !mediaItem.IsInflated).ToList();     // filter those that are already inflated

            // request all doc in fire and forget
            foreach (var media in mediasToInflate)
            {
                Logger.LogDebug("Inflating Images for current document with name : {mediaName}", media.FullName);
                _incidentApiService.GetDocumentAsync(Incident.Id, media.DocumentId, _downloadDocumentsCancellationToken!.Token, null, null, false)
                                   .ContinueWith(getDocumentAsyncTask =>
                {                     
                    // propagate error to caller, the implementation should already do it is just to make it explicit in this context
                    media.RawBytes = getDocumentAsyncTask.Result;
                    ConvertRawBytesToImageSourceFor(media);
                }).FireAndForget();
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Exception was thrown while inflating images");
        }
    }

    /// <summary>
    /// Shrinks the raw bytes to the current display width and height, truncated to int, before
    /// building the image. IsDestroyed is checked again on the main thread, because the widget can
    /// be destroyed between the resize and the dispatched update.
    /// </summary>
    private void ConvertRawBytesToImageSourceFor(MediaItem mediaItem)
    {
        if (IsDestroyed)
        {
            // this is a response to internal request, IsDestroyed is tested to prevent leaks
            // may happen if the user decided to close drawer. 
            Logger.LogDebug("ConvertRawBytesToImageSourceFor called after closing the drawer, ignore it.");
            return;
        }

        // Check that data is valid
        if (mediaItem.RawBytes is null)
        {
            Logger.LogError("Cannot create image for {mediaItemName}, data provided is null", mediaItem.FullName);
            return;
        }

        double maxWidth = _deviceDisplayInfoService.CurrentDisplayInfo.Width;
        double maxHeight = _deviceDisplayInfoService.CurrentDisplayInfo.Height;

        // Compressed images before inflating it to reduce memory usage.
        _imageProcessingService.TryLimitImageSizeTo(mediaItem.RawBytes, (int)maxWidth, (int)maxHeight, out byte[] resizedImage);
        _threadService.InvokeOnMainThreadAsync(() =>
        {
            if (IsDestroyed)
            {
                return;
            }

            mediaItem.ImageSource = resizedImage.ToImageSource();
            
            mediaItem.IsInflated = true;
        }).OnException(ex => Logger.LogError(ex, "Converting compressed bytes to image ")).FireAndForget();
    }
    /// <summary>
    /// The sheet entries come in this order: take photo, take video, choose photo, choose video.
    /// The two video entries appear only when videos are allowed, so the sheet has either 2 or 4
    /// entries.
    /// </summary>
    private IList<ExtendedCommand> GetAddMediaActions()
    {
        var actions = new List<ExtendedCommand>
        {
            new("STR_TAKE_PHOTO",
                () => OnAddPictureUsingCameraExecuteAsync().OnException(ex =>
                    Logger.LogError(ex, "On Add picture using camera threw an exception")).
                    FireAndForget())
        };

        if (_canAttachVideo)
        {
            actions.Add(new ExtendedCommand("STE_LABEL_TAKE_VIDEO",
                () => OnAddVideoUsingCameraExecuteAsync().OnException(ex =>
                    Logger.LogError(ex, "On Add video using camera threw an exception")).
                    FireAndForget()));
        }

        actions.Add(new ExtendedCommand("STR_CHOOSE_PHOTO",
            () => OnAddPictureUsingExistingDocumentExecuteAsync().OnException(ex =>
                Logger.LogError(ex, "On Add picture using an existing doc threw an exception")).
                FireAndForget()));

        if (_canAttachVideo)
        {
            actions.Add(new ExtendedCommand("STE_LABEL_CHOOSE_A_VIDEO",
                () => OnAddVideoUsingExistingDocumentExecuteAsync().OnException(ex =>
                    Logger.LogError(ex, "On Add video using an existing doc threw an exception")).
                    FireAndForget()));
        }
        return actions;
    }
    private Task OnAddPictureUsingExistingDocumentExecuteAsync()
    {
        return AddMedia(CaptureMethod.Gallery, MediaType.Picture);
    }

    private Task OnAddPictureUsingCameraExecuteAsync()
    {
        return AddMedia(CaptureMethod.Camera, MediaType.Picture);
    }

    private Task OnAddVideoUsingExistingDocumentExecuteAsync()
    {
        return AddMedia(CaptureMethod.Gallery, MediaType.Video);
    }

    private Task OnAddVideoUsingCameraExecuteAsync()
    {
        return AddMedia(CaptureMethod.Camera, MediaType.Video);
    }

    /// <summary>
    /// Sizes are compared in bytes, so 52428800 bytes, which is 50 × 1024 × 1024, is accepted and
    /// one byte more shows the too-large toast. Pictures get a preview straight away and videos do
    /// not. The new item is marked as uploading, so confirming the edit page is enough to start the
    /// upload.
    /// </summary>
    private async Task AddMedia(CaptureMethod method, MediaType documentType)
    {
        IsBusy = true;
        try
        {
            var result = await _mediaService.GetMediaAsync(method, documentType, 80);
            
            // A cancelled or failed capture or pick ends the flow without a message.
            if (!result.IsSuccessful) {
                return;
            }
            
            if (result.Value.Data.Length > MaxFileSizeInBytes)
            {
                _toastMessageService.DisplayLongToast(string.Format(ResourcesProvider.GetString("STE_MESSAGE_ERROR_FILE_TOO_LARGE"), $"{MaxFileSizeInMegaBytes} MB"));
                return;
            }
            var mediaItem = new MediaItem(null!)
            {
                MediaType = documentType,
                Name = CreateDocumentName(),
                Extension = result.Value.Extension,
                IsUploading = true,
                RawBytes = result.Value.Data
            };

            if (documentType == MediaType.Picture)
            {
                ConvertRawBytesToImageSourceFor(mediaItem);
            }

            await OnEditMediaItemCommandExecute(mediaItem, true);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Exception thrown while attaching a media to an incident");
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Starts at the current count plus one and counts up until the name is free. For example, with
    /// "document1" and "document3" present the count is 2, "document3" is taken, so the result is
    /// "document4".
    /// </summary>
    private string CreateDocumentName()
    {
        var docNumber = DocumentsAttachedCount + 1;
        while (true)
        {
            var name = $"{DefaultDocumentName}{docNumber}";
            if (AttachedMedias.All(x => x.Name != name)) return name;
            docNumber++;
        }
    }

    /// <summary>
    /// A new item is inserted at the top before its upload starts, while an update leaves the list
    /// alone. Success does not clear IsUploading here; the later DocumentAttached event and
    /// AttachDocumentAsync do that. On failure a new item is removed again, and both cases show the
    /// failure toast.
    /// </summary>
    private async Task SendDocumentAsync(MediaItem mediaItem, DocumentUpload document)
    {
        try
        {
            Task documentTask;
            if (mediaItem.IsModifying)
            {
                documentTask = _incidentApiService.UpdateDocumentAsync(mediaItem.DocumentId, document);
            }
            else
            {
                // Add the document, until we receive the result, the thumbnail is one dark grey.
                await _threadService.InvokeOnMainThreadAsync(() => AttachedMedias.Insert(0, mediaItem));
                documentTask = _incidentApiService.UploadDocumentAsync(Incident.Id, document);
            }
            // Awaiting here lets errors from either the update or the upload reach the catch block
            // below.
            await documentTask;
        }
        catch(Exception ex)
        {
            if(mediaItem.IsModifying)
            {
                Logger.LogError(ex, "Fail to update document");
            }
            else
            {
                Logger.LogError(ex, "Fail to upload document");
                await _threadService.InvokeOnMainThreadAsync(() => AttachedMedias.Remove(mediaItem));
            }
            _toastMessageService.DisplayShortToast(ResourcesProvider.GetString("STE_LABEL_OPERATION_FAILED"));
        }
    }
}
