/*
 * Runs the startup step of a user session when the page is shown. It opens an execution scope,
 * awaits the biometrics prompt, and then, if the scope is still open, navigates home with the
 * scope's cancellation token and processes any saved link. Leaving or destroying the page ends the
 * scope, and the initialization checks that state through HasEnded before navigating. Destroy also
 * disposes the home-page navigation service.
 */
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Application.Services.Biometrics;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;

namespace Lantedor.Mobile.Application.Pages.UserSessionStartupPage.ViewModels
{
    public sealed class UserSessionStartupPageViewModel : PageViewModelBase
    {
        private readonly INavigateToHomePageService _navigateToHomePageService;
        private readonly IExecutionScopeService _executionScopeService;
        private readonly ILinkHandlerService _linkHandlerService;
        private readonly IBiometricsPromptService _biometricsPromptService;

        public UserSessionStartupPageViewModel(
            INavigationService navigationService,
            IExecutionScopeService executionScopeService,
            ILinkHandlerService linkHandlerService,
            INavigateToHomePageService navigateToHomePageService,
            IBiometricsPromptService biometricsPromptService,
            ICommandBuilder commandBuilder) : base(navigationService, commandBuilder)
        {
            _executionScopeService = executionScopeService;
            _linkHandlerService = linkHandlerService;
            _navigateToHomePageService = navigateToHomePageService;
            _biometricsPromptService = biometricsPromptService;
        }

        public override Task OnNavigatedFrom()
        {
            // Ending the scope here makes an initialization still waiting on the biometric prompt
            // see HasEnded and skip the home navigation.
            _executionScopeService.EndScope();
            return base.OnNavigatedFrom();
        }

        public override async Task OnNavigatedTo(NavigationParameters parameters)
        {
            await base.OnNavigatedTo(parameters);
            // Because this is awaited, OnNavigatedTo completes only after the prompt, the home
            // navigation and the link processing have finished or been skipped.
            await InitializeUserSessionAsync();
        }

        protected override void Destroy(bool destroying)
        {
            // Cleanup runs only on a destroying call when IsDestroyed is not yet set; base.Destroy
            // runs in every case.
            if (destroying && !IsDestroyed)
            {
                _executionScopeService.EndScope();
                _navigateToHomePageService.Dispose();
            }

            base.Destroy(destroying);
        }

        private async Task InitializeUserSessionAsync()
        {
            // The using declaration disposes the scope when the method returns, including when the
            // prompt or a navigation throws.
            using var navigationScope = _executionScopeService.BeginScope();
            
            await _biometricsPromptService.PromptBiometricUseAsync();
            // Biometrics service can almost be instantaneous.
            // Check that the scope has not ended before doing the navigation to prevent 
            // navigating to both this page and the home page (or any page taking the navigation stack scope's place) simultaneously. 
            if (!navigationScope.HasEnded)
            {
                await _navigateToHomePageService.NavigateToHomePageAsync(navigationScope.CancellationToken);
                // Saved links are handled only after home navigation completes, and only when the
                // scope had not ended.
                await _linkHandlerService.ProcessSavedLinkAsync();
            }
        }
    }
}
