/*
 * Runs the sign-in landing page, which lists previously used systems as rows and lets the user
 * pick one, add one, edit its alias, remove it or try the demo system. User commands become events
 * published into a feedback loop. The loop reports back through StateChanged and the callbacks
 * registered in the constructor (resolved status, sign-in failed or succeeded, system added or
 * modified), and these update the rows and the login flags. SignInRowEntries,
 * IsDemoSystemLoggingIn and CanCancelSignIn are the shared state that the UI-facing properties
 * derive from. The loop is built and started in the constructor, beginning in LoadingHistoryState,
 * and is detached and disposed in Destroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Pages.Settings;
using Lantedor.Mobile.Application.Pages.SignIn.Data;
using Lantedor.Mobile.Application.Pages.SignIn.Enums;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage.Popups;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.FeedbackLoop;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Enums;
using Lantedor.Mobile.Windows.Controls.Helpers; // AnimationHelper.AnimationDuration
using Microsoft.Extensions.Logging;

using Lantedor.FeedbackLoop;


namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.ViewModels
{
    internal sealed class SignInLandingPageViewModel : PageViewModelBase
    {
        /// <summary>
        /// Each instance reads these labels from resources once.
        /// OnShowServerSettingsCommandExecuteAsync identifies the action sheet choice by comparing
        /// the returned text with these same strings.
        /// </summary>
        private readonly string LABEL_REMOVE_SYSTEM = Resources.ResourcesProvider.GetString("STE_LABEL_REMOVE_SYSTEM");
        private readonly string LABEL_SET_ALIAS = Resources.ResourcesProvider.GetString("STE_LABEL_SET_ALIAS");
        private readonly string LABEL_CLEAR_ALIAS = Resources.ResourcesProvider.GetString("STE_LABEL_CLEAR_ALIAS");
        private readonly string LABEL_OPTIONS = Resources.ResourcesProvider.GetString("STE_LABEL_OPTIONS");
        private readonly string LABEL_APPLY = Resources.ResourcesProvider.GetString("STR_APPLY");
        private readonly string LABEL_CANCEL = Resources.ResourcesProvider.GetString("STR_CANCEL");
        private readonly string LABEL_UNEXPECTED_ERROR = Resources.ResourcesProvider.GetString("STE_MESSAGE_ERROR_VIDEO_BUILD_UNKNOWN");
        internal readonly string LABEL_SERVER_UNREACHABLE = Resources.ResourcesProvider.GetString("STE_MESSAGE_ERROR_SYSTEM_UNREACHABLE");
        internal readonly string LABEL_SERVER_UNKNOWN = Resources.ResourcesProvider.GetString("STE_MESSAGE_ERROR_SYSTEM_UNKNOWN");

        private readonly ILogger _logger;
        private readonly IFeedbackLoop _feedbackLoop;
        private readonly IPageDialogService _pageDialogService;
        private readonly IToastMessageService _toastMessageService;
        private readonly ISignInHistoryService _signInHistoryService;
        private readonly IApplicationPersistentSettings _applicationPersistentSettings;
        private readonly KillAppRequestEvent _killAppRequestEvent;
        private readonly IDemoSystemService _demoSystemService;
        private readonly ISignInInfoTokenService _signInInfoTokenService;
        /// <summary>
        /// Set once in the constructor. When either the directory name or the username is enforced
        /// by persistent settings, DemoButtonVisible stays false.
        /// </summary>
        private bool _areMdmSettingsSetForDirectoryOrUsername;

        private AnimationHelper.AnimationDuration _animationDuration;
        private bool _isRefreshing;
        private bool _isDemoSystemLoggingIn;
        /// <summary>
        /// Starts as an empty array so HasSavedSystems, IsLoggingIn and the row loops can enumerate
        /// it before the first render.
        /// </summary>
        private IEnumerable<SignInHistoryRowEntryItem> _signInRowEntries = Array.Empty<SignInHistoryRowEntryItem>();
        private bool _canCancelSignIn;

        public IAsyncCommand ShowSettingsCommand { get; }

        public IAsyncCommand<SignInHistoryRowEntryItem> ShowServerSettingsCommand { get; }

        public IActionCommand<SignInHistoryRowEntryItem> SelectServerEntryCommand { get; }

        public IActionCommand AddASystemCommand { get; }

        public IAsyncCommand ShowServerStatusInfoPopupCommand { get; }

        public IActionCommand RefreshServersCommand { get; }

        public IActionCommand ConnectToDemoCommand { get; }

        public IActionCommand CancelCommand { get; }

        public AnimationHelper.AnimationDuration AnimationDuration
        {
            get => _animationDuration;
            set => SetProperty(ref _animationDuration, value);
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        public IEnumerable<SignInHistoryRowEntryItem> SignInRowEntries
        {
            get => _signInRowEntries;
            // Replacing the list raises HasSavedSystems and DemoButtonVisible, which derive from
            // it. IsLoggingIn is not raised here; OnStateChanged and
            // OnSelectServerEntryCommandExecute raise it themselves.
            set => SetProperty(
                    ref _signInRowEntries,
                    value,
                    () =>
                    {
                        RaisePropertyChanged(nameof(HasSavedSystems));
                        RaisePropertyChanged(nameof(DemoButtonVisible));
                    });
        }

        /// <summary>
        /// Computed on every read: true when any row has IsBeingLoggedInto set or a demo login is
        /// running. Because nothing stores it, the UI only sees a change when a notification for
        /// IsLoggingIn is raised explicitly.
        /// </summary>
        public bool IsLoggingIn => SignInRowEntries.Any(signInRowEntry => signInRowEntry.IsBeingLoggedInto)
                                   || IsDemoSystemLoggingIn;

        public bool IsDemoSystemLoggingIn
        {
            get => _isDemoSystemLoggingIn;
            // DemoButtonVisible reads IsLoggingIn, and IsLoggingIn reads this flag, so a change
            // must raise all three dependents.
            set => SetProperty(
                    ref _isDemoSystemLoggingIn,
                    value,
                    () =>
                    {
                        RaisePropertyChanged(nameof(HasSavedSystems));
                        RaisePropertyChanged(nameof(DemoButtonVisible));
                        RaisePropertyChanged(nameof(IsLoggingIn));
                    });
        }

        public bool CanCancelSignIn
        {
            get => _canCancelSignIn;
            set => SetProperty(ref _canCancelSignIn, value);
        }

        /// <summary>
        /// Count() enumerates the sequence. When SignInRowEntries is a deferred Where/OrderBy
        /// chain, each read re-runs that chain.
        /// </summary>
        public bool HasSavedSystems => SignInRowEntries.Count() > 0;

        /// <summary>
        /// Example: no saved rows, no login running and nothing enforced gives true. A single saved
        /// row, a running login or an enforced directory or username gives false.
        /// </summary>
        public bool DemoButtonVisible =>
            !HasSavedSystems && !IsLoggingIn && !_areMdmSettingsSetForDirectoryOrUsername;

        public SignInLandingPageViewModel(
                INavigationService navigationService,
                ISignInLandingPageFeedbackLoopBuilder signInLandingPageFeedbackLoopBuilder,
                IPageDialogService pageDialogService,
                Microsoft.Extensions.Logging.ILogger<SignInLandingPageViewModel> logger,
                IToastMessageService toastMessageService,
                ISignInHistoryService signInHistoryService,
                IApplicationPersistentSettings applicationPersistentSettings,
                IDemoSystemService demoSystemService,
                ISignInInfoTokenService signInInfoTokenService,
                KillAppRequestEvent killAppRequestEvent,
                ICommandBuilder commandBuilder)
                : base(navigationService, commandBuilder)
        {
            _logger = logger;
            // The callbacks are registered on the builder before Build. The OnEnterState feedback
            // runs ForceServerRefreshSideEffect whenever the loop enters SignInFailedState, so
            // server statuses are resolved again after a failure.
            _feedbackLoop = signInLandingPageFeedbackLoopBuilder
                .WithResolvedStatusCallback(OnServerStatusReceived)
                .WithSignInFailedCallback(OnSignInFailed)
                .WithSignInSucceededCallback(OnSignInSucceededAsync)
                .WithOnSystemAddedOrModified(OnSystemAddedOrModified)
                .WithFeedback(Feedback.OnEnterState<SignInFailedState>(new ForceServerRefreshSideEffect().Execute))
                .Build(new LoadingHistoryState());
            // The handler is attached before Start so that state changes after start-up reach
            // OnStateChanged.
            _feedbackLoop.StateChanged += OnStateChanged;
            _feedbackLoop.Start();
            _pageDialogService = pageDialogService;
            _toastMessageService = toastMessageService;
            _signInHistoryService = signInHistoryService;
            _applicationPersistentSettings = applicationPersistentSettings;
            _killAppRequestEvent = killAppRequestEvent;
            _demoSystemService = demoSystemService;
            _signInInfoTokenService = signInInfoTokenService;

            AddASystemCommand = CreateCommandThatObserveAndChangeIsBusy(OnAddASystemCommandExecute);
            ShowSettingsCommand = CreateCommandThatObserveAndChangeIsBusy(OnShowSettingsCommandExecuteAsync);
            ShowServerSettingsCommand =
                CreateCommandThatObserveAndChangeIsBusy<SignInHistoryRowEntryItem>(OnShowServerSettingsCommandExecuteAsync);
            SelectServerEntryCommand =
                CreateCommandThatObserveAndChangeIsBusy<SignInHistoryRowEntryItem>(
                    OnSelectServerEntryCommandExecute);
            RefreshServersCommand = CreateCommandThatObserveAndChangeIsBusy(OnRefreshServersCommandExecute);
            CancelCommand = CreateCommandThatObserveAndChangeIsBusy(CancelCommandExecute);
            ConnectToDemoCommand = CreateCommandThatObserveAndChangeIsBusy(OnConnectToDemoCommandExecute);

            // This command also observes IsLoggingIn. Its can-execute condition (!IsLoggingIn) is
            // therefore re-evaluated each time an IsLoggingIn notification is raised.
            ShowServerStatusInfoPopupCommand = CreateCommandThatObserveAndChangeIsBusy(
                commandBuilder.ThatObservesProperty(() => IsLoggingIn),
                OnShowServerStatusInfoPopupCommandExecuteAsync, () => !IsLoggingIn);
            _areMdmSettingsSetForDirectoryOrUsername =
                _applicationPersistentSettings.DirectoryNameEnforced || _applicationPersistentSettings.UsernameEnforced;
        }

        public override async Task InitializeAsync(NavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);

            // Only SignInLandingPageParameters are handled. A startup navigation gets the long
            // animation and any other navigation gets the short one.
            if (parameters is SignInLandingPageParameters pageParameters)
            {
                AnimationDuration = pageParameters.Startup ? AnimationHelper.AnimationDuration.Long : AnimationHelper.AnimationDuration.Short;
                // A sign-in info that arrives already known to be invalid is fed to the loop as a
                // failed validation event, so the loop treats it like a failed check.
                if (pageParameters.InvalidSignInInfo != null)
                {
                    _feedbackLoop.Publish(
                        new SignInInfoValidatedEvent(
                            false,
                            pageParameters.InvalidSignInInfo, null));
                }
            }
        }

        public async Task OnShowServerStatusInfoPopupCommandExecuteAsync()
        {
            // Repeats the command's can-execute check so that direct callers of this public method
            // are also blocked during a login.
            if (IsLoggingIn)
                return;

            await NavigationService.NavigateAsyncWithResult(
                    Pages.ServerStatusInfoPopup.Id,
                    new ServerStatusInfoPopupParameters(),
                    true);
        }

        public override bool OnAndroidBackButtonPressed()
        {
            // Publishes a kill request with false. Returning true marks the back press as handled
            // by this page.
            _killAppRequestEvent.Publish(false);
            return true;
        }

        protected override void Destroy(bool destroying)
        {
            // The handler is removed before disposal so that no late state change calls back into
            // a destroyed view model.
            _feedbackLoop.StateChanged -= OnStateChanged;
            _feedbackLoop.Dispose();
            base.Destroy(destroying);
        }

        private void OnRefreshServersCommandExecute()
        {
            try
            {
                // IsRefreshing is switched on and off within this synchronous call, because
                // Publish does not wait for the refresh. Each status is reset to Unknown until
                // OnServerStatusReceived delivers the new ones.
                IsRefreshing = true;
                SignInRowEntries.ForEach(rowEntry => rowEntry.ServerStatus = ServerStatus.Unknown);
                _feedbackLoop.Publish(new ForceServerRefreshEvent());
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An exception has occurred refreshing servers");
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        private async Task OnShowServerSettingsCommandExecuteAsync(SignInHistoryRowEntryItem signInRowEntry)
        {
            // Row options are offered only while the loop is in ResolveServerStatusesState. In any
            // other state, for example during a sign-in, the tap does nothing.
            if (_feedbackLoop.CurrentState is ResolveServerStatusesState)
            {
                // Example: a row with an alias gets three choices (clear, set, remove); a row
                // without one gets two (set, remove).
                var options = signInRowEntry.HasAlias ? new[] { LABEL_CLEAR_ALIAS, LABEL_SET_ALIAS, LABEL_REMOVE_SYSTEM } : new[] { LABEL_SET_ALIAS, LABEL_REMOVE_SYSTEM };

                string result = await _pageDialogService.DisplayActionSheetAsync(LABEL_OPTIONS, LABEL_CANCEL,
                    null, options);

                // Cancel or dismissal returns text that matches none of the branches, so no event
                // is published.
                if (result == LABEL_SET_ALIAS)
                {
                    try
                    {
                        // The dialog is prefilled with the current display name and limits the
                        // alias to 30 characters. A TaskCanceledException from the dialog is
                        // treated as the user backing out, and no SetAliasEvent is sent.
                        var newAlias = await _pageDialogService.ShowInputDialog(
                            title: LABEL_SET_ALIAS,
                            text: signInRowEntry.SystemDisplayName,
                            acceptLabel: LABEL_APPLY,
                            cancelLabel: LABEL_CANCEL,
                            maxLength: 30);

                        _feedbackLoop.Publish(new SetAliasEvent(signInRowEntry.SignInInfo, newAlias));
                    }
                    catch (TaskCanceledException)
                    {

                    }
                }
                else if (result == LABEL_CLEAR_ALIAS)
                {
                    _feedbackLoop.Publish(new ClearAliasEvent(signInRowEntry.SignInInfo));
                }
                else if (result == LABEL_REMOVE_SYSTEM)
                {
                    _feedbackLoop.Publish(new RemoveServerEvent(signInRowEntry.SignInInfo));
                }
            }
        }

        private void OnStateChanged(object sender, IState state)
        {
            // Maps each loop state to view flags. States not listed here change nothing except the
            // IsLoggingIn notification at the end.
            switch (state)
            {
                case ResolveServerStatusesState resolveServerStatusesState:
                {
                    Render(resolveServerStatusesState);
                    break;
                }
                case DetermineSignInInfoValidityState determineSignInInfoValidityState:
                {
                    // Cancelling becomes possible, and only the row whose SignInInfo equals the
                    // state's SignInInfo is marked as being logged into. Every other row is
                    // cleared.
                    CanCancelSignIn = true;
                    foreach (var rowEntry in SignInRowEntries)
                    {
                        rowEntry.IsBeingLoggedInto = rowEntry.SignInInfo == determineSignInInfoValidityState.SignInInfo;

                    }
                    break;
                }
                case RetrieveDemoSystemSignInInfoState:
                    // A demo sign-in has no row, so the demo flag carries the login indication
                    // instead.
                    IsDemoSystemLoggingIn = true;
                    CanCancelSignIn = true;
                    break;
                case SignInSucceededState _:
                case SignInFailedState _:
                {
                    // Only the demo flag is reset here. Row IsBeingLoggedInto flags are cleared by
                    // Render when the loop next resolves statuses with a connection list.
                    IsDemoSystemLoggingIn = false;
                    break;
                }

            }
            // Row flags live on the row items, so after every state change the view model raises
            // IsLoggingIn itself.
            RaisePropertyChanged(nameof(IsLoggingIn));
        }

        private void Render(ResolveServerStatusesState resolveServerStatusesState)
        {
            // A null PreviousConnections leaves the current rows untouched.
            if (resolveServerStatusesState.PreviousConnections is not null)
            {
                var signInHistoryRowEntries = SignInRowEntries ?? Enumerable.Empty<SignInHistoryRowEntryItem>();
                // Rows and connections are matched with HasSameDisplayAs in both directions.
                // Example: rows {A, B} and connections {B, C} remove A, add C with Unknown status,
                // and keep B's existing object and status.
                var signInInfosToBeAdded = GetSignInInfosToBeAdded(signInHistoryRowEntries, resolveServerStatusesState.PreviousConnections);
                var rowEntriesToBeRemoved = GetRowEntriesToBeRemoved(signInHistoryRowEntries, resolveServerStatusesState.PreviousConnections);

                // The copy is a HashSet, so removals and additions do not change the sequence the
                // two deferred queries above are evaluated against. The rows created in UnionWith
                // are stored in the set, so later enumerations return the same instances.
                var stillExistingRowEntries = new HashSet<SignInHistoryRowEntryItem>(signInHistoryRowEntries);

                stillExistingRowEntries.ExceptWith(rowEntriesToBeRemoved);

                stillExistingRowEntries.UnionWith(signInInfosToBeAdded.Select(signInInfo =>
                    SignInHistoryRowEntryItem.Create(signInInfo, ServerStatus.Unknown)));

                // The result is sorted with the directory/display-name/username comparer.
                // Assigning it raises HasSavedSystems and DemoButtonVisible.
                var orderedSignInRowEntries = OrderSignInRowEntries(stillExistingRowEntries);
                SignInRowEntries = orderedSignInRowEntries;

                // Clears any login highlight. The flags persist because the ordered sequence
                // yields the same row instances held in the set.
                foreach (var signInRowEntry in SignInRowEntries)
                {
                    signInRowEntry.IsBeingLoggedInto = false;
                }
            }
        }

        private void OnSelectServerEntryCommandExecute(SignInHistoryRowEntryItem signInEntry)
        {
            // Picking a different row while a login is running cancels that login first. Picking
            // the row already being logged into republishes the selection without cancelling.
            if (IsLoggingIn && !signInEntry.IsBeingLoggedInto)
            {
                CancelCommand.Execute();
            }

            // The loop receives a delegate rather than a token, so token info is fetched for
            // whichever sign-in info the loop passes to it.
            _feedbackLoop.Publish(new ServerSelectedEvent(signInEntry.SignInInfo,
                (signInInfo) => _signInInfoTokenService.GetTokenInfoAsync(signInInfo)));

            RaisePropertyChanged(nameof(IsLoggingIn));
        }

        private void OnServerStatusReceived(ResolvedServerStatus serverStatus)
        {
            // Every row is offered the status, and TryUpdateStatus decides whether the status
            // applies to that row.
            foreach (var rowEntry in SignInRowEntries)
            {
                rowEntry.TryUpdateStatus(serverStatus);
            }
        }

        private void OnSystemAddedOrModified(SignInInfo theAddedOrModifiedSystem)
        {
            // Cancelling is disabled and the matching row, existing or newly created, is shown as
            // being logged into.
            CanCancelSignIn = false;
            var rowEntry = GetOrCreateRowEntryFor(theAddedOrModifiedSystem);
            rowEntry.IsBeingLoggedInto = true;
        }

        private SignInHistoryRowEntryItem GetOrCreateRowEntryFor(SignInInfo theAddedOrModifiedSystem)
        {
            {
                // The lookup ignores case but the reuse check below does not. Example: an existing
                // row "Corp"/"alice" with added "corp"/"alice" is found but not reused. Its token
                // info and history entry are removed, the row is dropped, and a new row is
                // created. An identical-case match returns the existing row.
                var existingRowEntry = FindRowEntryFor(theAddedOrModifiedSystem);

                if (existingRowEntry is not null)
                {
                    if (existingRowEntry.SignInInfo.Directory == theAddedOrModifiedSystem.Directory &&
                        existingRowEntry.SignInInfo.Username == theAddedOrModifiedSystem.Username)
                        return existingRowEntry;

                    _signInInfoTokenService.RemoveTokenInfoAsync(existingRowEntry.SignInInfo);
                    _signInHistoryService.Remove(existingRowEntry.SignInInfo);

                    // Drops the replaced row from the list through a deferred filter that the
                    // Union below builds on.
                    SignInRowEntries = SignInRowEntries.Where(signInRowEntry =>
                        signInRowEntry != existingRowEntry);
                }
            }

            var newRowEntry = SignInHistoryRowEntryItem.Create(theAddedOrModifiedSystem, ServerStatus.Unknown);

            // The new row sits in a one-element array, so every enumeration of the sorted union
            // yields this same instance. Setting IsBeingLoggedInto on the returned row therefore
            // shows in the list.
            SignInRowEntries = OrderSignInRowEntries(SignInRowEntries.Union(new[] { newRowEntry }));

            return newRowEntry;
        }

        private SignInHistoryRowEntryItem FindRowEntryFor(SignInInfo signInInfo)
        {
            foreach (var rowEntry in SignInRowEntries)
            {
                var rowSignInInfo = rowEntry.SignInInfo;
                // Directory and username are compared with current-culture case-insensitive rules.
                // The first match wins, and null means no row matches.
                if (string.Equals(rowSignInInfo.Directory, signInInfo.Directory, StringComparison.CurrentCultureIgnoreCase)
                    && string.Equals(rowSignInInfo.Username, signInInfo.Username, StringComparison.CurrentCultureIgnoreCase))
                {
                    return rowEntry;
                }
            }

            return null;
        }

        private IEnumerable<SignInInfo> GetSignInInfosToBeAdded(
            IEnumerable<SignInHistoryRowEntryItem> existingSignInRowEntries, IEnumerable<SignInInfo> previousConnections)
        {
            // Deferred: the filter runs when the result is enumerated, against whatever the
            // existing sequence holds at that moment.
            return previousConnections.Where(previousConnection =>
                    !existingSignInRowEntries.Any(signInRowEntry => signInRowEntry.HasSameDisplayAs(previousConnection)));
        }

        private IEnumerable<SignInHistoryRowEntryItem> GetRowEntriesToBeRemoved(IEnumerable<SignInHistoryRowEntryItem> existingSignInRowEntries, IEnumerable<SignInInfo> previousConnections)
        {
            return existingSignInRowEntries.Where(signInRowEntry =>
                    !previousConnections.Any(previousConnection =>
                        signInRowEntry.HasSameDisplayAs(previousConnection)));
        }

        private IEnumerable<SignInHistoryRowEntryItem> OrderSignInRowEntries(
            IEnumerable<SignInHistoryRowEntryItem> signInRowEntries)
        {
            // The sort is deferred as well, and only SignInInfo is compared, through this
            // comparer.
            var signInInfoComparerByDirectoryDisplayNameAndUserName = new SignInInfoComparerByDirectoryDisplayNameAndUserName();

            return signInRowEntries.OrderBy(signInHistoryRowEntryItem => signInHistoryRowEntryItem.SignInInfo, signInInfoComparerByDirectoryDisplayNameAndUserName);
        }

        private void OnAddASystemCommandExecute()
        {
            // Asks the loop to start creating a new system. When the loop reports a system added
            // or modified, OnSystemAddedOrModified runs.
            _feedbackLoop.Publish(new AddOrModifyASystemEvent(objective: AddOrModifyASystemObjective.CreateNewSystem));
        }

        private void OnSignInFailed(Workspace.Services.SignIn.SignInResult signInResult)
        {
            // Cancelling is re-enabled and the demo flag cleared before any early return, so these
            // happen for every failure, including a null result.
            CanCancelSignIn = true;
            IsDemoSystemLoggingIn = false;

            if (signInResult is null)
                return;

            // Invalid credentials, whether reported as a logon result or as HTTP 401, produce no
            // toast.
            if ((signInResult.LogonResult == "InvalidCredentials") ||
                (signInResult.StatusCode == System.Net.HttpStatusCode.Unauthorized))
                return;

            // A server-supplied message takes priority. Without one, the generic error is shown
            // unless the attempt was cancelled. Example: an empty message with Cancelled true
            // shows nothing.
            if (!string.IsNullOrWhiteSpace(signInResult.ErrorMessage))
            {
                _toastMessageService.DisplayLongToast(signInResult.ErrorMessage);
            }
            else if (!signInResult.Cancelled)
            {
                _toastMessageService.DisplayLongToast(LABEL_UNEXPECTED_ERROR);
            }
        }

        private Task OnSignInSucceededAsync(SuccessfulSignInData successfulSignInData)
        {
            // Demo systems are recognised by their directory. Nothing is awaited, so a completed
            // task is returned.
            if (_demoSystemService.IsDemoSystem(successfulSignInData.SignInInfo.Directory))
            {
                _demoSystemService.EnableDemoSpecificConfiguration(true);
            }
            return Task.CompletedTask;
        }

        private async Task OnShowSettingsCommandExecuteAsync()
        {
            // Ignored during a login. Otherwise the general settings open modally in offline mode.
            if (IsLoggingIn)
                return;

            GeneralSettingsParameters pageParameters = new GeneralSettingsParameters { Offline = true };
            await NavigationService.NavigateAsync(Pages.GeneralSettings.Id, pageParameters, useModalNavigation: true);
        }

        private void CancelCommandExecute()
        {
            // Cancelling stays disabled until OnStateChanged or OnSignInFailed sets it true again.
            CanCancelSignIn = false;
            _feedbackLoop.Publish(new CancelEvent());
        }

        public void OnConnectToDemoCommandExecute()
        {
            // The demo request carries no data. The loop decides what follows, and OnStateChanged
            // reacts to the demo retrieval state.
            _feedbackLoop.Publish(
                new DemoSystemSelectedEvent()
            );
        }

        public override async Task OnNavigatedTo(NavigationParameters parameters)
        {
            // On returning from another page, a mismatch between the saved history count and the
            // number of rows triggers a refresh. Example: 2 saved entries against 3 shown rows
            // refreshes the list.
            if (parameters.IsNavigatingBack
                && (_applicationPersistentSettings.LoginHistoryCount != SignInRowEntries.Count()))
            {
                OnRefreshServersCommandExecute();
            }

            await base.OnNavigatedTo(parameters);
        }
    }
}
