/*
 * Drives the add-or-modify page from a feedback loop: the constructor builds and starts the loop,
 * and user actions become events published to it, from typing, commands or the navigation
 * parameters. The loop answers through StateChanged, which sets the Is* step flags, the server
 * status and the field values. Those flags decide whether each command can run. A successful
 * sign-in is handed back through the page parameters, and a failed one is shown as a toast.
 * Destroy unsubscribes and disposes the loop and the debouncer, so no event reaches a torn-down
 * loop afterwards.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.SideEffects;
using Lantedor.Mobile.Application.Pages.SignIn.Enums;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.FeedbackLoop;
using Lantedor.Mobile.Core.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Enums;
using Lantedor.Resources;
using Lantedor.Workspace.Services.SignIn;
using Lantedor.Workspace.Services.SignIn.Data;
using Lantedor.Workspace.Services.SignIn.Options.Methods;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.ViewModels;

/// <summary>
/// Two steps: the server step checks the typed directory as the user types, and the user step
/// takes the credentials, or an OpenID provider of that directory, and signs in. The page gives
/// back the system it signed into; leaving it gives back nothing.
/// </summary>
internal sealed class AddOrModifyASystemPageViewModel : PageViewModelBase
{
    /// <summary>
    /// Quiet time after the last keystroke before the typed directory is checked.
    /// </summary>
    private const int InputDebounceTimeoutInMs = 500;
    private const int InputDebounceMaxTimeoutInMs = 3000;

    /// <summary>
    /// Every user action goes through this loop as an event, and its StateChanged is the only place
    /// the step flags are set from.
    /// </summary>
    private readonly IFeedbackLoop _feedbackLoop;
    /// <summary>
    /// Publishes an InputDebouncedEvent carrying the directory text as it is once typing has
    /// paused.
    /// </summary>
    private readonly Debouncer _inputDebouncer;
    private readonly IToastMessageService _toastMessageService;
    private readonly ILogger _logger;

    /// <summary>
    /// Set only when the page gets AddOrModifyASystemParameters. Otherwise it stays null, and both
    /// the hand-back of the signed-in system and the reuse of load-balanced servers are skipped.
    /// </summary>
    private AddOrModifyASystemParameters _parameters;
    private AddOrModifyASystemObjective _objective;
    private string _directoryToModify;
    /// <summary>
    /// Starts empty rather than null, so the Trim calls in the command handlers work on an
    /// untouched field.
    /// </summary>
    private string _directory = string.Empty;
    private string _username = string.Empty;
    private string _password = string.Empty;
    private string _alias;
    /// <summary>
    /// Unknown keeps Continue disabled until a check reports Trusted or Untrusted.
    /// </summary>
    private ServerStatus _serverStatus = ServerStatus.Unknown;
    private bool _isModifyingServer;
    private bool _isValidatingServer;
    private bool _isModifyingUser;
    private bool _isSigningIn;
    /// <summary>
    /// The setter replaces null with an empty sequence, so this field is never null and
    /// OpenIdProvidersVisible can call Any on it.
    /// </summary>
    private IEnumerable<OpenIdSignInOption> _openIdSignInOptions = Enumerable.Empty<OpenIdSignInOption>();

    public AddOrModifyASystemPageViewModel(
        INavigationService navigationService,
        IAddOrModifyASystemPageFeedbackLoopBuilder feedbackLoopBuilder,
        IToastMessageService toastMessageService,
        ILogger<AddOrModifyASystemPageViewModel> logger,
        ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _toastMessageService = toastMessageService;
        _logger = logger;
        Title = ResourcesProvider.GetString("STE_LABEL_ADD_A_SYSTEM");

        // The lambda reads _feedbackLoop and Directory when it fires, not when it is created. That
        // is why the debouncer can be built before the loop is assigned, and why it sends the
        // latest text.
        _inputDebouncer = new Debouncer(false, () => _feedbackLoop.Publish(new InputDebouncedEvent(Directory)), InputDebounceTimeoutInMs, InputDebounceMaxTimeoutInMs);

        // The retrieved options are copied into a list, so the bound collection stays fixed even
        // if the event's sequence is enumerated again.
        _feedbackLoop = feedbackLoopBuilder
            .WithSignInSucceededCallback(OnSignInSucceededAsync)
            .WithSignInFailedCallback(OnSignInFailed)
            .WithOpenIdProvidersRetrievedCallback(retrievedEvent => OpenIdSignInOptions = retrievedEvent.Options.ToList())
            .Build();
        // Subscribing before Start means any state the loop reports once it is running reaches
        // OnStateChanged.
        _feedbackLoop.StateChanged += OnStateChanged;
        _feedbackLoop.Start();

        // The observed properties are exactly the ones CanContinue reads, so the button's enabled
        // state follows each of them.
        ContinueCommand = commandBuilder
            .ThatObservesProperty(() => IsModifyingServer)
            .ThatObservesProperty(() => IsValidatingServer)
            .ThatObservesProperty(() => ServerStatus)
            .Build(OnContinueCommandExecute, CanContinue);
        // Only Username is observed, not Password, matching CanSignIn, which requires a non-blank
        // user name and allows an empty password.
        SignInCommand = commandBuilder
            .ThatObservesProperty(() => IsModifyingUser)
            .ThatObservesProperty(() => IsSigningIn)
            .ThatObservesProperty(() => Username)
            .Build(OnSignInCommandExecute, CanSignIn);
        // This command has no can-execute check, so the handler itself ignores selections made
        // outside the user step.
        SelectOpenIdSignInOptionCommand = commandBuilder.Build<OpenIdSignInOption>(OnSelectOpenIdSignInOptionCommandExecute);
        BackCommand = commandBuilder.Build(OnBackCommandExecuteAsync);
        CancelCommand = commandBuilder.Build(OnCancelCommandExecuteAsync);
    }

    public IActionCommand ContinueCommand { get; }

    public IActionCommand SignInCommand { get; }

    public IActionCommand<OpenIdSignInOption> SelectOpenIdSignInOptionCommand { get; }

    public IAsyncCommand BackCommand { get; }

    public IAsyncCommand CancelCommand { get; }

    /// <summary>
    /// Whether a new system is added or the sign-in info of a saved one is refreshed.
    /// </summary>
    public AddOrModifyASystemObjective Objective
    {
        get => _objective;
        private set => SetProperty(ref _objective, value);
    }

    /// <summary>
    /// Directory of the saved system being modified; empty when a new system is added.
    /// </summary>
    public string DirectoryToModify
    {
        get => _directoryToModify;
        private set => SetProperty(ref _directoryToModify, value);
    }

    /// <summary>
    /// The typed directory. While the server step is shown, every change cancels the running
    /// check and a new check starts once typing pauses.
    /// </summary>
    public string Directory
    {
        get => _directory;
        set
        {
            // Only a real change made during the server step restarts the check. Writes made from
            // state changes go to the field directly, so they never publish these events.
            if (SetProperty(ref _directory, value) && IsModifyingServer)
            {
                // The status is cleared first, so Continue is disabled immediately and stays
                // disabled until the new text has been checked.
                ServerStatus = ServerStatus.Unknown;
                _feedbackLoop.Publish(new InputEnteredEvent());
                // Each keystroke restarts the quiet period. For example, typing "a" and then "b"
                // 200 ms apart gives one InputDebouncedEvent, 500 ms after "b", carrying "ab".
                _inputDebouncer.Trigger();
            }
        }
    }

    public string Username
    {
        get => _username;
        set => SetProperty(ref _username, value);
    }

    public string Password
    {
        get => _password;
        set => SetProperty(ref _password, value);
    }

    public string Alias
    {
        get => _alias;
        set => SetProperty(ref _alias, value);
    }

    /// <summary>
    /// Status of the last checked directory; its message is shown under the directory.
    /// </summary>
    public ServerStatus ServerStatus
    {
        get => _serverStatus;
        private set => SetProperty(ref _serverStatus, value);
    }

    public bool IsModifyingServer
    {
        get => _isModifyingServer;
        private set => SetProperty(ref _isModifyingServer, value);
    }

    public bool IsValidatingServer
    {
        get => _isValidatingServer;
        private set => SetProperty(ref _isValidatingServer, value);
    }

    public bool IsModifyingUser
    {
        get => _isModifyingUser;
        private set => SetProperty(ref _isModifyingUser, value);
    }

    public bool IsSigningIn
    {
        get => _isSigningIn;
        private set => SetProperty(ref _isSigningIn, value);
    }

    /// <summary>
    /// The OpenID providers the directory offers; empty when it offers none.
    /// </summary>
    public IEnumerable<OpenIdSignInOption> OpenIdSignInOptions
    {
        get => _openIdSignInOptions;
        // The visibility flag is computed from this list, so its change is raised here by hand
        // whenever the list is replaced.
        private set => SetProperty(ref _openIdSignInOptions, value ?? Enumerable.Empty<OpenIdSignInOption>(), () => RaisePropertyChanged(nameof(OpenIdProvidersVisible)));
    }

    public bool OpenIdProvidersVisible => OpenIdSignInOptions.Any();

    /// <inheritdoc />
    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);

        if (parameters is AddOrModifyASystemParameters pageParameters)
        {
            _parameters = pageParameters;
            Objective = pageParameters.Objective;
            // Null when a new system is added, since no sign-in info is given then.
            DirectoryToModify = pageParameters.SignInInfoToModify?.Directory;
            if (Objective is AddOrModifyASystemObjective.RefreshSignInInfo)
            {
                Title = pageParameters.SignInInfoToModify?.Alias ?? pageParameters.SignInInfoToModify?.Directory;
            }
        }

        // Published whatever the parameter type is, so the loop receives the navigation parameters
        // even when the fields above were left unset.
        _feedbackLoop.Publish(new NavigationParametersReceivedEvent(parameters));
    }

    /// <inheritdoc />
    public override bool OnAndroidBackButtonPressed()
    {
        // The hardware back press follows the same step-back-or-leave rule as BackCommand, and the
        // result is always true.
        BackCommand.Execute(null);
        return true;
    }

    /// <inheritdoc />
    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            // Unsubscribing before disposing stops any late state from changing the properties of
            // a destroyed page.
            _feedbackLoop.StateChanged -= OnStateChanged;
            _feedbackLoop.Dispose();
            _inputDebouncer.Dispose();
        }

        base.Destroy(destroying);
    }

    private void OnStateChanged(object sender, IState state)
    {
        switch (state)
        {
            // Each step case sets all of the step flags it shows, so the view displays one step at
            // a time. States not listed here leave every property unchanged.
            case ModifyServerState modifyServerState:
                IsModifyingUser = false;
                IsSigningIn = false;
                IsValidatingServer = false;
                IsModifyingServer = true;
                // A check cancelled by typing leaves the status of the new text unknown.
                ServerStatus = modifyServerState.ServerStatus;
                // Only a state that carries a different directory overwrites the field. For
                // example, going back from the user step restores the directory that was continued
                // with.
                if (modifyServerState.ModifyServerData is { } modifyServerData && modifyServerData.Directory != _directory)
                {
                    // Written through the field with a manual change notice, so the Directory
                    // setter does not start a new check.
                    SetProperty(ref _directory, modifyServerData.Directory, nameof(Directory));
                }
                break;

            // IsSigningIn and ServerStatus are left as they were, and CanContinue stays false
            // while the check runs.
            case ValidateServerStatusState:
                IsModifyingUser = false;
                IsModifyingServer = true;
                IsValidatingServer = true;
                break;

            case ModifyUserState modifyUserState:
                IsModifyingServer = false;
                IsValidatingServer = false;
                IsSigningIn = false;
                IsModifyingUser = true;
                // The directory always comes from the state here, also through the field, so no
                // server check is published.
                SetProperty(ref _directory, modifyUserState.Directory, nameof(Directory));
                // A null value keeps what is already in the field.
                Username = modifyUserState.Username ?? Username;
                Password = modifyUserState.Password ?? Password;
                Alias = modifyUserState.Alias ?? Alias;
                break;

            // The user step stays shown, and IsSigningIn blocks both SignInCommand and OpenID
            // selection until a later state clears it.
            case PerformSignInState:
            case RefreshOpenIdTokenState:
            case SignInSucceededState:
                IsSigningIn = true;
                break;
        }
    }

    /// <summary>
    /// Untrusted still allows Continue. For example, Trusted while a check is still running gives
    /// false, and Unknown gives false.
    /// </summary>
    private bool CanContinue() =>
        IsModifyingServer && !IsValidatingServer && ServerStatus is ServerStatus.Trusted or ServerStatus.Untrusted;

    private void OnContinueCommandExecute()
    {
        // Only the value sent is trimmed; the text in the field is kept as typed.
        _feedbackLoop.Publish(new ContinuePressedEvent(new ModifyServerData(Directory.Trim())));
    }

    private bool CanSignIn() => IsModifyingUser && !IsSigningIn && !string.IsNullOrWhiteSpace(Username);

    private void OnSignInCommandExecute()
    {
        var directory = Directory.Trim();
        var username = Username.Trim();
        // A saved system keeps its load-balanced servers when its credentials are refreshed.
        var knownLoadBalancedServers = _parameters?.SignInInfoToModify is { } toModify && toModify.Directory == directory
            ? toModify.LoadBalancedDirectories
            : new List<string>();

        // A null password bound from the view is sent as an empty string.
        var signInData = new SignInData.BasicSignInData(directory, username, Password ?? string.Empty, knownLoadBalancedServers);
        // The alias is passed as typed and may be null.
        var signInInfo = new SignInInfo(directory)
        {
            Username = username,
            Alias = Alias,
            LoadBalancedDirectories = knownLoadBalancedServers,
        };

        _feedbackLoop.Publish(new PerformSignInEvent(signInData, signInInfo));
    }

    private void OnSelectOpenIdSignInOptionCommandExecute(OpenIdSignInOption openIdSignInOption)
    {
        // A null option, or a selection made outside the user step or during a sign-in, is
        // ignored.
        if (openIdSignInOption is not null && IsModifyingUser && !IsSigningIn)
        {
            _feedbackLoop.Publish(new OpenIdSignInOptionSelectedEvent(openIdSignInOption));
        }
    }

    /// <summary>
    /// From the user step of a new system, back returns to the server step; anywhere else it
    /// leaves the page.
    /// </summary>
    private Task OnBackCommandExecuteAsync()
    {
        // When the objective is RefreshSignInInfo, or when the user step is not shown, the handler
        // falls through to cancelling.
        if (IsModifyingUser && Objective is AddOrModifyASystemObjective.CreateNewSystem)
        {
            _feedbackLoop.Publish(new GoBackPressedEvent());
            return Task.CompletedTask;
        }

        return OnCancelCommandExecuteAsync();
    }

    /// <summary>
    /// Stops any sign-in under way and leaves the page, which gives back no system.
    /// </summary>
    private async Task OnCancelCommandExecuteAsync()
    {
        // The cancel event is published before navigating. A navigation failure is logged and not
        // rethrown, so the command still completes.
        _feedbackLoop.Publish(new CancelEvent());
        try
        {
            await NavigationService.GoBackAsync();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "An error has occurred while leaving the page");
        }
    }

    private Task OnSignInSucceededAsync(SuccessfulSignInData successfulSignInData)
    {
        // With no page parameters nothing is handed back. This callback does not navigate.
        _parameters?.TheAddedOrModifiedSystemInfoTaskCompletion.TrySetResult(successfulSignInData.SignInInfo);
        return Task.CompletedTask;
    }

    private void OnSignInFailed(SignInResult signInResult)
    {
        // A cancelled sign-in is silent unless it gives a reason (no mobile privilege, expired
        // password not changed).
        if (signInResult is null || (signInResult.Cancelled && string.IsNullOrWhiteSpace(signInResult.ErrorMessage)))
        {
            return;
        }

        // The fallbacks are checked in order. A non-blank error message always wins; otherwise
        // "InvalidCredentials" and "InsufficientPrivileges" get their own texts, and any other
        // logon result gets the generic message.
        var message = !string.IsNullOrWhiteSpace(signInResult.ErrorMessage) ? signInResult.ErrorMessage
            : signInResult.LogonResult == "InvalidCredentials" ? ResourcesProvider.GetString("STR_INVALID_CREDENTIALS")
            : signInResult.LogonResult == "InsufficientPrivileges" ? ResourcesProvider.GetString("STR_INSUFFICIENT_PRIVILEGES")
            : ResourcesProvider.GetString("STE_MESSAGE_ERROR_VIDEO_BUILD_UNKNOWN");
        _toastMessageService.DisplayLongToast(message);
    }
}
