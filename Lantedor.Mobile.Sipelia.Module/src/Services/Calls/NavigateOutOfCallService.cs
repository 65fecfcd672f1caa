/*
 * Leaves the call screen by closing all modal pages and, if the app was launched in call mode,
 * restoring its default mode. The result of closing the modals is returned in either case.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;

namespace Lantedor.Mobile.Sipelia.Services.Calls;

internal sealed class NavigateOutOfCallService : INavigateOutOfCallService
{
    private readonly IApplicationBootstrapService _bootstrapService;
    private readonly INavigationService _navigationService;

    public NavigateOutOfCallService(IApplicationBootstrapService bootstrapService, INavigationService navigationService)
    {
        _bootstrapService = bootstrapService;
        _navigationService = navigationService;
    }

    public async Task<INavigationResult> NavigateOutOfCallAsync()
    {
        var navigationResult = await _navigationService.CloseAllModalAsync();

        // The default mode is restored only after the modals have closed.
        if (_bootstrapService.AppLaunchMode == ApplicationLaunchMode.CALL_MODE)
        {
            _bootstrapService.RestoreApplicationDefaultMode();
        }

        return navigationResult;
    }
}
