/*
 * Drives the page that walks a user through the current step of an incident's procedure. It loads
 * the incident by id, fetches the procedure revision and finds the step the incident points at,
 * then exposes that step's name, instructions, links, options and comment state for binding. User
 * actions send AnswerProcedureStepCommand requests (complete, skip, previous) through the incident
 * API and do not change the shown step themselves. The page reloads only when the incident raises
 * a CurrentStepId or procedure type change. It closes itself when the incident disappears, loses
 * its procedure or passes to another owner, and it unhooks its incident handlers on destroy.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using static Lantedor.Mobile.Interfaces.Pages;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.MissionControl.Enums;
using Lantedor.Mobile.MissionControl.Extension;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.MissionControl.Models.Commands;
using Lantedor.Mobile.MissionControl.Services.Api;
using Lantedor.Mobile.Windows.Controls.Pages.Popups;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.MissionControl.Pages.ViewModels;
public sealed class ProceduresPageViewModel : PageViewModelBase
{
    /// <summary>
    /// _incidentId comes from the navigation parameters and goes into every command sent.
    /// _currentStepId records the step last shown, so a notification that repeats it does not
    /// reload the page.
    /// </summary>
    private Guid _incidentId;
    private Guid? _currentStepId;
    private IncidentItem? _incidentItem;
    private readonly IIncidentProceduresService _incidentProceduresService;
    private readonly IIncidentProvider _incidentProvider;
    private readonly IMCIncidentApiService _incidentApiService;
    private readonly IPageDialogService _pageDialogService;
    /// <summary>
    /// The option highlighted in a DoneList step; it is cleared each time a step loads.
    /// </summary>
    private ProcedureStepOptionItem? _selectedOption;
    private readonly IBrowserService _browserService;
    private readonly ILogger _logger;
    private readonly IToastMessageService _toastService;
    private readonly IThreadService _threadService;
    private string _name;
    private string _description;
    private string _comment;
    private bool _showComment;
    private bool _isCommentRequired;
    private bool _canBeSkipped;
    private bool _isFirstStep;
    private IReadOnlyCollection<string> _attachedLinks;
    private bool _isCommentEmpty;
    private List<ProcedureStepOptionItem> _options;
    private bool _canConfirmChoice;
    private ProcedureChoiceMode _procedureChoiceMode;
    private string _subtitle;
    /// <summary>
    /// Read once at construction and compared with the incident's OwnerId to detect lost ownership.
    /// </summary>
    private readonly Guid? _loggedUserId;

    public string Name
    {
        get => _name;
        set => SetProperty(ref _name, value);
    }

    public string Description
    {
        get => _description;
        private set => SetProperty(ref _description, value);
    }

    public string Comment
    {
        get => _comment;
        set => SetProperty(ref _comment, value);
    }

    public bool ShowComment
    {
        get => _showComment;
        private set => SetProperty(ref _showComment, value);
    }

    public bool IsCommentRequired
    {
        get => _isCommentRequired;
        private set => SetProperty(ref _isCommentRequired, value);
    }

    public bool CanBeSkipped
    {
        get => _canBeSkipped;
        private set => SetProperty(ref _canBeSkipped, value);
    }

    public bool IsFirstStep
    {
        get => _isFirstStep;
        private set => SetProperty(ref _isFirstStep, value);
    }

    public IReadOnlyCollection<string> AttachedLinks
    {
        get => _attachedLinks;
        private set => SetProperty(ref _attachedLinks, value);
    }

    public bool IsCommentEmpty
    {
        get => _isCommentEmpty;
        private set => SetProperty(ref _isCommentEmpty, value);
    }

    public List<ProcedureStepOptionItem> Options
    {
        get => _options;
        private set => SetProperty(ref _options, value);
    }

    /// <summary>
    /// False after a DoneList step loads, until an option is picked; true from the start for
    /// DoneAlone and YesNo steps.
    /// </summary>
    public bool CanConfirmChoice
    {
        get => _canConfirmChoice;
        private set => SetProperty(ref _canConfirmChoice, value);
    }

    /// <summary>
    /// Set by GetChoiceMode each time a step loads, and decides which answer buttons apply.
    /// </summary>
    public ProcedureChoiceMode ProcedureChoiceMode
    {
        get => _procedureChoiceMode;
        private set => SetProperty(ref _procedureChoiceMode, value);
    }

    public string Subtitle
    {
        get => _subtitle;
        private set => SetProperty(ref _subtitle, value);
    }

    public IAsyncCommand NavigateBackCommand { get; }
    public IActionCommand AddCommentCommand { get; }
    public IAsyncCommand PreviousStepCommand { get; }
    public IAsyncCommand SkipStepCommand { get; }
    public IAsyncCommand YesChoiceCommand { get; }
    public IAsyncCommand NoChoiceCommand { get; }
    public IAsyncCommand DoneChoiceCommand { get; }
    public IAsyncCommand<string> FollowLinkCommand { get; }
    public IActionCommand<string> CommentChangedCommand { get; }
    public IActionCommand<ProcedureStepOptionItem> SelectOptionCommand { get; }

    public ProceduresPageViewModel(
        INavigationService navigationService,
        IIncidentProceduresService incidentProceduresService,
        IIncidentProvider incidentProvider,
        IMCIncidentApiService incidentApiService,
        IPageDialogService pageDialogService,
        IUserIdentityClaimsService userIdentityClaimsService,
        IBrowserService browserService,
        ILogger<ProceduresPageViewModel> logger,
        IToastMessageService toastService,
        IThreadService threadService,
        ICommandBuilder commandBuilder) : base(navigationService, commandBuilder)
    {
        _incidentProceduresService = incidentProceduresService;
        _incidentProvider = incidentProvider;
        _incidentApiService = incidentApiService;
        _pageDialogService = pageDialogService;
        _browserService = browserService;
        _logger = logger;
        _toastService = toastService;
        _threadService = threadService;

        YesChoiceCommand = commandBuilder.Build(OnYesChoiceRequested);
        NoChoiceCommand = commandBuilder.Build(OnNoChoiceRequested);
        DoneChoiceCommand = commandBuilder.Build(OnDoneChoiceRequested);

        NavigateBackCommand = commandBuilder.Build(OnNavigationBackRequested);
        PreviousStepCommand = commandBuilder.Build(OnPreviousRequested);
        SelectOptionCommand = commandBuilder.Build<ProcedureStepOptionItem>(OnSelectOptionCommandExecute);
        FollowLinkCommand = CreateCommandThatObserveAndChangeIsBusy<string>(OnFollowLinkRequestedAsync);
        AddCommentCommand = commandBuilder.ThatKeepsKeyboardVisibleWhenExecuted().Build(OnAddCommentRequested);
        SkipStepCommand = commandBuilder.ThatKeepsKeyboardVisibleWhenExecuted().Build(() => OnSkipStepRequested());
        CommentChangedCommand = commandBuilder.ThatKeepsKeyboardVisibleWhenExecuted().Build<string>(OnCommentChanged);

        _loggedUserId = userIdentityClaimsService.UserId;
        // The page stays busy until the first SetDsop finishes. AttachedLinks starts empty so
        // bindings never see null before a step loads.
        IsBusy = true;
        AttachedLinks = [];
    }

    protected override void Destroy(bool destroying)
    {
        // Handlers are attached in SetIncident only after an incident is found, so there is
        // nothing to detach when none was loaded.
        if (destroying && _incidentItem is not null)
        {
            _incidentItem.PropertyChanged -= OnIncidentPropertyChanged;
            _incidentItem.ProcedureTypeChanged -= OnProcedureTypeChanged;
            if (_incidentProvider is not null) _incidentProvider.Incidents.CollectionChanged -= IncidentsCollectionChanged;
        }

        base.Destroy(destroying);
    }

    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);

        // Any other parameter type leaves the page busy and empty, with nothing loaded.
        if (parameters is not ProceduresParameters param)
        {
            return;
        }

        _incidentId = param.IncidentId;

        // The provider is initialized first, so SetIncident's lookup and the Incidents
        // subscription run against it.
        await _incidentProvider.InitializeAsync(true);

        await SetIncident();
    }

    public override bool OnAndroidBackButtonPressed()
    {
        // The back flow runs without being awaited and its failures are only logged; the method
        // returns true right away.
        OnNavigationBackRequested().OnException((ex) =>
        {
            _logger.LogError(ex, "Unable to navigate back");
        }).FireAndForget();
        return true;
    }

    private async Task SetIncident()
    {
        _incidentItem = await _incidentProvider.GetAsync(_incidentId);

        // An unknown id closes the page before any handler is attached.
        if (_incidentItem is null)
        {
            await NavigationService.GoBackAsync();
            return;
        }

        // These three subscriptions are the ones Destroy removes; they drive reloads and the
        // automatic exits.
        _incidentItem.PropertyChanged += OnIncidentPropertyChanged;
        _incidentItem.ProcedureTypeChanged += OnProcedureTypeChanged;
        _incidentProvider.Incidents.CollectionChanged += IncidentsCollectionChanged;

        await SetDsop();
    }

    private void IncidentsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Any change to the provider's collection rechecks membership, and once no incident has
        // _incidentId the page closes.
        if (!_incidentProvider.Incidents.Any(i => i.Id == _incidentId))
        {
            GoBack();
        }
    }

    private void OnIncidentPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        HandleIncidentPropertyChanged(e).OnException((ex) =>
        {
            _logger.LogError(ex, "Unable to Handle IncidentPropertyChanged");
        }).FireAndForget();
    }

    private async Task HandleIncidentPropertyChanged(PropertyChangedEventArgs e)
    {
        // The page leaves only when the new owner is a real user other than the logged-in one; a
        // null or empty owner, or the same user, is ignored. The step check below still runs after
        // the alert.
        if (e.PropertyName == nameof(_incidentItem.OwnerId)
            && _incidentItem.OwnerId is not null
            && _incidentItem.OwnerId != Guid.Empty
            && _incidentItem.OwnerId != _loggedUserId)
        {
            await _pageDialogService.DisplayAlertAsync(
                ResourcesProvider.GetString("STE_LABEL_INCIDENT_OWNERSHIP_CHANGED"),
                ResourcesProvider.GetString("STE_MESSAGE_INFO_LOST_OWNERSHIP"),
                ResourcesProvider.GetString("STR_OK"));

            GoBack();
        }

        // Comparing with _currentStepId skips the reload when the notification carries the step
        // already shown.
        if (e.PropertyName == nameof(_incidentItem.CurrentStepId)
            && _incidentItem.CurrentStepId != _currentStepId)
        {
            await SetDsop();
        }
    }

    private void OnProcedureTypeChanged(object? sender, EventArgs e)
    {
        SetDsop().OnException(ex => _logger.LogError(ex, "Unable to set dsop after the incident type has changed")).FireAndForget();
    }

    private void GoBack()
    {
        // Navigation is posted to the main thread and not awaited, so the synchronous event
        // handlers can call this; a failure is logged at information level.
        _threadService.InvokeOnMainThreadAsync(async () =>
        {
            try
            {
                await NavigationService.GoBackAsync();
            }
            catch (Exception ex)
            {
                _logger.LogInformation(ex, "An error has occurred while closing sop page");
            }
        });
    }

    private async Task SetDsop()
    {
        // IsBusy is cleared in finally, so every early return and exception still ends the busy
        // state.
        IsBusy = true;
        try
        {
            // An incident without a procedure id or revision has no step to show, so the page
            // closes.
            if (_incidentItem.ProcedureId is null || _incidentItem.ProcedureRevision is null)
            {
                GoBack();
                return;
            }

            // For example, a name Fire with display id 42 gives the subtitle "Fire (42)".
            Subtitle = _incidentItem.Name + " (" + _incidentItem.DisplayId + ")";

            var procedure = await _incidentProceduresService.Get(_incidentItem.ProcedureId.Value, _incidentItem.ProcedureRevision.Value);

            if (procedure is null)
            {
                GoBack();
                return;
            }

            var currentStep = procedure.Steps.FirstOrDefault(s => s.Id == _incidentItem.CurrentStepId);

            // A step id not found in the procedure, or a step whose option list is empty, closes
            // the page.
            if (currentStep is null || currentStep.Options?.Any() == false)
            {
                GoBack();
                return;
            }

            // Recording the shown step lets HandleIncidentPropertyChanged ignore notifications for
            // this same step.
            _currentStepId = _incidentItem.CurrentStepId;
            Name = currentStep.Name;
            Description = currentStep.Instructions;
            IsCommentRequired = currentStep.IsCommentRequired;
            // The comment box starts open only for steps that require a comment; otherwise
            // AddCommentCommand opens it.
            ShowComment = IsCommentRequired;
            CanBeSkipped = currentStep.IsSkippable;
            IsFirstStep = currentStep.IsFirstStep;
            AttachedLinks = currentStep.AttachedLinks;
            // Each step option becomes a fresh, unselected row, and only the final row is flagged
            // IsLast.
            Options = currentStep.Options.Select((ProcedureStepOption s) => new ProcedureStepOptionItem(s.Id, s.Name)).ToList();

            if (Options.Any())
                Options.Last().IsLast = true;

            // Reset so a selection made on the previous step cannot be confirmed for the new one.
            _selectedOption = null;

            ProcedureChoiceMode = GetChoiceMode(currentStep);

            // The comment is cleared for each step, so text typed earlier is not sent with the
            // next answer.
            Comment = string.Empty;
            IsCommentEmpty = true;

            // Only DoneList waits for an explicit selection before the choice can be confirmed.
            CanConfirmChoice = ProcedureChoiceMode != ProcedureChoiceMode.DoneList;
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Checks option ids, not names. One option with the fixed done id gives DoneAlone. Exactly two
    /// options with the fixed yes and no ids, in either order, give YesNo. Anything else, such as
    /// [Yes, Maybe] or [Done, Other], is a DoneList.
    /// </summary>
    private ProcedureChoiceMode GetChoiceMode(ProcedureStep step)
    {
        if (step.Options.Count() == 1 && step.Options.First().Id == ProcedureChoiceGuids.OptionDoneId)
        {
            return ProcedureChoiceMode.DoneAlone;
        }

        if (step.Options.Count() == 2 && step.Options.FirstOrDefault(c => c.Id == ProcedureChoiceGuids.OptionYesId) != null && step.Options.FirstOrDefault(c => c.Id == ProcedureChoiceGuids.OptionNoId) != null)
        {
            return ProcedureChoiceMode.YesNo;
        }

        return ProcedureChoiceMode.DoneList;
    }

    private bool IsValidProtocol(string path)
    {
        var url = new System.Uri(path);
        // True only for the http and https schemes.
        return url.Scheme == "http" || url.Scheme == "https";
    }

    private async Task OnNavigationBackRequested()
    {
        // With no comment typed the page closes at once; otherwise the discard dialog decides, and
        // true means discard.
        bool canGoBack = true;
        if (!string.IsNullOrEmpty(Comment))
        {
            canGoBack = await _pageDialogService.DisplayAlertAsync(
                    ResourcesProvider.GetString("STE_LABEL_UNSAVED_CHANGES"),
                    ResourcesProvider.GetString("STE_MESSAGE_INFO_PAGE_UNSAVED") + "\n\n" + ResourcesProvider.GetString("STE_ACTION_DISCARD_CHANGES"),
                    ResourcesProvider.GetString("STE_LABEL_DISCARD"),
                    ResourcesProvider.GetString("STR_CANCEL"));
        }

        if (canGoBack)
            await NavigationService.GoBackAsync();
    }

    private async Task OnSkipStepRequested()
    {
        var comment = Comment;
        // Without a typed comment, the user must give a skip reason in a popup limited to 1024
        // characters and checked by the same Validate rule used for comments.
        if (string.IsNullOrEmpty(comment))
        {
            var answerSkipPopupResult = await NavigationService.NavigateAsyncWithResult<string>(InputTextPopup.Id, new InputTextPopupPageParameters()
            {
                ConfirmationText = ResourcesProvider.GetString("STE_LABEL_SKIP"),
                Title = ResourcesProvider.GetString("STE_MESSAGE_INFO_REASON_SKIP"),
                MaxLength = 1024,
                ValidationFunction = (string text) =>
                {
                    return text.Validate().IsValid;
                }
            });
            comment = answerSkipPopupResult.Result;
        }

        // An empty or missing popup result sends nothing, so a skip always carries a reason. The
        // option id is Guid.Empty because no option is chosen.
        if (!string.IsNullOrEmpty(comment))
        {
            var command = new AnswerProcedureStepCommand(_incidentId, ProcedureStepActionType.Skip, Guid.Empty, comment);
            await _incidentApiService.SendIncidentCommand(command);
        }
    }

    private async Task OnFollowLinkRequestedAsync(string path)
    {
        try
        {
            // Failures in the Uri constructor and in the browser call are both caught here; the
            // page state is unchanged and only a toast is shown.
            await _browserService.OpenUriAsync(new Uri(path));
        }
        catch (Exception e) when (e is ArgumentException or UriFormatException)
        {
            _logger.LogError(e, $"Error: {path} is not formatted correctly.");
            _toastService.DisplayLongToast(ResourcesProvider.GetString("STE_MESSAGE_ERROR_LINK_DOMAIN"));
        }
        catch (Exception e)
        {
            string exceptionMessage;
            string toastMessage;
            // Other failures are split by scheme: a link that is not http or https gets the
            // protocol message, and any other link gets the generic open error.
            if (!IsValidProtocol(path))
            {
                exceptionMessage = $"Error: {path} Doesn't include supported protocols. Only HTTP and HTTPS are supported.";
                toastMessage = "STE_MESSAGE_ERROR_LINK_PROTOCOL";
            }
            else
            {
                exceptionMessage = $"Error: Unable to open {path}.";
                toastMessage = "STE_MESSAGE_ERROR_OPEN_DSOP_LINK";
            }

            _logger.LogError(e, exceptionMessage);
            _toastService.DisplayLongToast(ResourcesProvider.GetString(toastMessage));
        }
    }

    private async Task OnPreviousRequested()
    {
        // Going back sends a Previous action with no option and no comment; the page updates only
        // when the incident's step changes.
        var command = new AnswerProcedureStepCommand(_incidentId, ProcedureStepActionType.Previous, Guid.Empty, string.Empty);
        await _incidentApiService.SendIncidentCommand(command);
    }

    private void OnAddCommentRequested()
    {
        ShowComment = true;
    }

    private async Task OnNoChoiceRequested()
    {
        // The Yes and No buttons show only in YesNo mode, where GetChoiceMode found both fixed
        // options in either order, so the fixed ids are sent whatever the server's order.
        await SendOptionRequest(ProcedureChoiceGuids.OptionNoId);
    }

    private async Task OnYesChoiceRequested()
    {
        await SendOptionRequest(ProcedureChoiceGuids.OptionYesId);
    }

    private async Task OnDoneChoiceRequested()
    {
        // A single option is sent whether or not it was selected. With several options, nothing
        // happens until a selection with a non-empty id exists.
        if (_options.Count == 1)
        {
            await SendOptionRequest(_options.First().Id);
        }
        else if (_selectedOption?.Id != default && _selectedOption.Id != Guid.Empty)
        {
            await SendOptionRequest(_selectedOption.Id);
        }
    }

    private async Task SendOptionRequest(Guid choiceId)
    {
        // When a required comment is empty, the method returns silently and no command is sent.
        if (IsCommentRequired && string.IsNullOrEmpty(Comment)) return;

        // If validation fails, the returned message is shown and nothing is sent.
        var (success, errorMsg) = Comment.Validate();

        if (!success)
        {
            await _pageDialogService.DisplayAlertAsync(ResourcesProvider.GetString("STE_MESSAGE_INFO_INVALID_COMMENT"), errorMsg, ResourcesProvider.GetString("STR_OK"));
            return;
        }

        // Complete carries the chosen option id and the current comment, which may be empty when
        // no comment is required.
        var command = new AnswerProcedureStepCommand(_incidentId, ProcedureStepActionType.Complete, choiceId, Comment);
        await _incidentApiService.SendIncidentCommand(command);
    }

    private void OnCommentChanged(string newComment)
    {
        // Emptiness is tracked from the text passed in by the view, not from the Comment property.
        IsCommentEmpty = string.IsNullOrEmpty(newComment);
    }

    private void OnSelectOptionCommandExecute(ProcedureStepOptionItem obj)
    {
        // Single selection: the previous row is unmarked before the new one is marked, and once
        // any selection exists the choice can be confirmed.
        if (_selectedOption is not null)
            _selectedOption.IsSelected = false;
        if (obj is not null)
        {
            _selectedOption = obj;
            _selectedOption.IsSelected = true;
        }

        if (_selectedOption is not null)
        {
            CanConfirmChoice = true;
        }
    }
}
