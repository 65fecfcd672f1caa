/*
 * View model for the Horizon startup page that links the feedback loop to bound properties.
 * Navigating with StartupParameters builds and starts the loop with a web view context that writes
 * the browser's current URL into WebpageUrl. Every state change is sent to the main thread, where
 * UpdateUI sets the flags, texts and endpoint list for that state. The commands publish events
 * back into the same loop, so user actions and loop states form one cycle. Destroy unsubscribes
 * and disposes the loop, and after that the commands do nothing.
 */
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Application.Horizon;
using Lantedor.Mobile.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Browsers;
using Lantedor.Workspace.Data.Horizon;
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Pages;
using Lantedor.Mobile.Core.FeedbackLoop;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Application.Pages.Startup.ViewModels
{
    internal sealed class HorizonStartupPageViewModel : PageViewModelBase
    {
        /// <summary>
        /// This text is joined straight onto the selected endpoint URL, with no separator added.
        /// </summary>
        private const string MobileSpecificUrlSuffix = "home?securitycenterinformation=true&appType=SaasOperationMobile";

        private readonly IStartupPageFeedbackLoopBuilder _startupPageFeedbackLoopBuilder;
        private readonly IThreadService _threadService;
        private readonly IResourcesProviderService _resourcesProviderService;
        private readonly IHorizonWebViewContextFactory _horizonWebViewContextFactory;

        /// <summary>
        /// Starts as an empty list so bindings never get null. Updates replace the whole list
        /// instead of changing it in place, so each update raises a change notification.
        /// </summary>
        private IList<HorizonPortalEndpoint> _horizonPortalEndpoints = new List<HorizonPortalEndpoint>();
        private string _descriptionText = string.Empty;
        private string _titleText = string.Empty;
        private string _buttonText = string.Empty;
        private string _optionButtonText = string.Empty;
        /// <summary>
        /// Stays true until an AttemptSignInState or BrowserOpenedState arrives; no other state
        /// sets it back to true.
        /// </summary>
        private bool _isStartingUp = true;
        /// <summary>
        /// Read once in the constructor; IsHorizonTest and the diagnostics command's can-execute
        /// check both depend on it.
        /// </summary>
        private readonly bool _isTestEnvironment;

        /// <summary>
        /// Null until OnNavigatedTo gets StartupParameters, and null again after Destroy. The
        /// command handlers use null-conditional calls, so during those times they do nothing.
        /// </summary>
        private IFeedbackLoop _feedbackLoop;
        private bool _isInErrorState;
        private bool _isAttemptingToSignIn;
        private bool _isSelectingOrganization;
        /// <summary>
        /// Written by the web view context callback set up in OnNavigatedTo, not by UpdateUI.
        /// </summary>
        private string _webpageUrl;
        private bool _isWebRefreshing;

        public IList<HorizonPortalEndpoint> HorizonPortalEndpoints
        {
            get => _horizonPortalEndpoints;
            set => SetProperty(ref _horizonPortalEndpoints, value);
        }

        public string DescriptionText
        {
            get => _descriptionText;
            set => SetProperty(ref _descriptionText, value);
        }

        public string TitleText
        {
            get => _titleText;
            set => SetProperty(ref _titleText, value);
        }

        public string ButtonText
        {
            get => _buttonText;
            set => SetProperty(ref _buttonText, value);
        }

        public string OptionButtonText
        {
            get => _optionButtonText;
            set => SetProperty(ref _optionButtonText, value);
        }

        public bool IsInErrorState
        {
            get => _isInErrorState;
            set => SetProperty(ref _isInErrorState, value);
        }

        public bool IsAttemptingToSignIn
        {
            get => _isAttemptingToSignIn;
            set => SetProperty(ref _isAttemptingToSignIn, value);
        }

        public bool IsStartingUp
        {
            get => _isStartingUp;
            set => SetProperty(ref _isStartingUp, value);
        }

        public bool IsSelectingOrganization
        {
            get => _isSelectingOrganization;
            set => SetProperty(ref _isSelectingOrganization, value);
        }

        public string WebpageUrl
        {
            get => _webpageUrl;
            set => SetProperty(ref _webpageUrl, value);
        }

        public bool IsWebRefreshing
        {
            get => _isWebRefreshing;
            set => SetProperty(ref _isWebRefreshing, value);
        }

        public bool IsHorizonTest => _isTestEnvironment;

        public IActionCommand<string> HorizonPortalSelectedCommand { get; }
        public IAsyncCommand ShowDiagnosticsCommand { get; }
        public IActionCommand RefreshWebViewCommand { get; }
        public IActionCommand SignInCommand { get; }
        public IActionCommand ChangeEndpointCommand { get; }

        /// <summary>
        /// Commands are created here, before any loop exists, which is why their handlers must
        /// allow a null _feedbackLoop.
        /// </summary>
        public HorizonStartupPageViewModel(
            INavigationService navigationService,
            ICommandBuilder commandBuilder,
            IThreadService threadService,
            IResourcesProviderService resourcesProviderService,
            IEnvironmentService environmentService,
            IStartupPageFeedbackLoopBuilder startupPageFeedbackLoopBuilder,
            IHorizonWebViewContextFactory horizonWebViewContextFactory)
            : base(navigationService, commandBuilder)
        {
            _startupPageFeedbackLoopBuilder = startupPageFeedbackLoopBuilder;
            _threadService = threadService;
            _resourcesProviderService = resourcesProviderService;
            _horizonWebViewContextFactory = horizonWebViewContextFactory;
            _isTestEnvironment = environmentService.IsHorizonTestEnvironmentActive();

            HorizonPortalSelectedCommand = CreateCommand<string>(OnHorizonPortalSelected);
            // Publishing CancelEvent only changes state while the browser is open; there the
            // reducer moves to BrowserClosedState and keeps the endpoints it already has.
            ChangeEndpointCommand = CreateCommand(() => _feedbackLoop?.Publish(new CancelEvent()));
            RefreshWebViewCommand = CreateCommand(RefreshWebPage);
            SignInCommand = CreateCommand(OnSignIn);
            // The diagnostics command can only run in the Horizon test environment, the same
            // condition under which UpdateUI shows its button text.
            ShowDiagnosticsCommand = CreateCommand(OnShowDiagnosticsAsync, () => _isTestEnvironment);
        }

        public override async Task OnNavigatedTo(NavigationParameters parameters)
        {
            await base.OnNavigatedTo(parameters);

            // Any other parameter type leaves the page without a feedback loop.
            if (!(parameters is StartupParameters startupParameters))
            {
                return;
            }

            var browser = _horizonWebViewContextFactory.Create(url => WebpageUrl = url);
            // The handler is attached before Start so that states published while starting up are
            // not missed.
            _feedbackLoop = _startupPageFeedbackLoopBuilder.Build(startupParameters.Startup, browser);
            _feedbackLoop.StateChanged += OnStateChanged;
            _feedbackLoop.Start();
        }

        protected override void Destroy(bool destroying)
        {
            if (destroying)
            {
                // The null check means a page that never got StartupParameters can still be
                // destroyed without error.
                if (_feedbackLoop != null)
                {
                    _feedbackLoop.StateChanged -= OnStateChanged;
                    _feedbackLoop.Dispose();
                    _feedbackLoop = null;
                }
            }

            base.Destroy(destroying);
        }

        /// <summary>
        /// State changes may come from other threads, so UI-bound properties are only updated
        /// through the main thread.
        /// </summary>
        private void OnStateChanged(object? sender, IState state)
        {
            _threadService.InvokeOnMainThread(() => UpdateUI(state));
        }

        private void RefreshWebPage()
        {
            // WebpageUrl itself does not change, so the notification is raised directly to make
            // the bound view load the same URL again. IsWebRefreshing is then cleared to end the
            // refresh indicator.
            RaisePropertyChanged(nameof(WebpageUrl));
            IsWebRefreshing = false;
        }

        private void UpdateUI(IState state)
        {
            switch (state)
            {
                // These states leave the page as it is.
                case UnknownAppStartupState:
                case HorizonAppStartupState:
                    break;
                // Shows the access-denied texts and stops the sign-in indicator. The diagnostics
                // option text is set only in the test environment, and BrowserOpenedState is what
                // clears it again.
                case ErrorState:
                    IsInErrorState = true;
                    IsAttemptingToSignIn = false;
                    TitleText = _resourcesProviderService.GetString("STR_ACCESS_DENIED");
                    DescriptionText = _resourcesProviderService.GetString("STE_MESSAGE_ERROR_HORIZON_SYSTEM_SIGNIN");
                    ButtonText = _resourcesProviderService.GetString("STE_ACTION_GO_BACK_TO_SIGNIN");
                    if (_isTestEnvironment)
                    {
                        OptionButtonText = _resourcesProviderService.GetString("STR_SHOW_DIAGNOSTICS");
                    }
                    break;
                // The sign-in attempt also ends the startup phase and hides any title,
                // description, buttons and endpoint list.
                case AttemptSignInState:
                    IsAttemptingToSignIn = true;
                    IsStartingUp = false;
                    ClearContent();
                    break;
                // Hides the organization picker while the OpenID provider lookup runs.
                case RetrieveOrganizationLantedorOneOpenIdProviderState:
                    IsSelectingOrganization = false;
                    ClearContent();
                    break;
                // Opening the browser resets the error flag and option text left from an earlier
                // ErrorState, so going back to sign-in and trying again starts clean.
                case BrowserOpenedState:
                    IsSelectingOrganization = true;
                    OptionButtonText = string.Empty;
                    IsInErrorState = false;
                    IsStartingUp = false;
                    ClearContent();
                    break;
                // If endpoints were collected, the page shows a picker and no button. Otherwise it
                // shows the sign-in title and button, which publishes BackToSignInEvent.
                case BrowserClosedState browserClosedState:
                    IsSelectingOrganization = false;
                    DescriptionText = string.Empty;
                    if (browserClosedState.HorizonPortalEndpoints.Any())
                    {
                        TitleText = _resourcesProviderService.GetString("STE_LABEL_SELECT_HORIZON_ENDPOINT");
                        ButtonText = string.Empty;
                        // A new list is copied from the state, so the view never holds the state's
                        // own sequence.
                        HorizonPortalEndpoints = browserClosedState.HorizonPortalEndpoints.ToList();
                    }
                    else
                    {
                        TitleText = _resourcesProviderService.GetString("STE_LABEL_HORIZON_SYSTEM_SIGNIN");
                        DescriptionText = string.Empty;
                        ButtonText = _resourcesProviderService.GetString("STE_ACTION_SIGNIN");
                    }
                    break;
                // Any state not listed, for example HorizonSignInSucceededState, just clears the
                // shown content.
                default:
                    ClearContent();
                    break;
            }
        }

        /// <summary>
        /// Leaves the flags alone; only the texts and the endpoint list are reset.
        /// </summary>
        private void ClearContent()
        {
            ButtonText = string.Empty;
            TitleText = string.Empty;
            DescriptionText = string.Empty;
            HorizonPortalEndpoints = new List<HorizonPortalEndpoint>();
        }

        /// <summary>
        /// The reducer acts on BackToSignInEvent only in BrowserClosedState or ErrorState, and in
        /// both it returns to UnknownAppStartupState.
        /// </summary>
        private void OnSignIn()
        {
            _feedbackLoop?.Publish(new BackToSignInEvent());
        }

        private Task OnShowDiagnosticsAsync()
        {
            return NavigationService.NavigateAsync(Pages.MainDiagnosticsPage.Id);
        }

        /// <summary>
        /// For the URL value u, the published endpoint is u followed by MobileSpecificUrlSuffix.
        /// The reducer uses it only in BrowserClosedState, where it moves to HorizonAppStartupState
        /// with that endpoint.
        /// </summary>
        private void OnHorizonPortalSelected(string horizonPortalEndpointUrl)
        {
            _feedbackLoop?.Publish(new HorizonPortalEndpointSelectedEvent($"{horizonPortalEndpointUrl}{MobileSpecificUrlSuffix}"));
        }
    }
}
