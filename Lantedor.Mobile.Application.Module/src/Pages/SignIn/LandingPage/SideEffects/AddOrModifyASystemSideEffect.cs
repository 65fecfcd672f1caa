using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage;
using Lantedor.Mobile.Application.Pages.SignIn.Enums;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

/// <summary>
/// Tells whether the add-or-modify page ended with a system signed into, and which one.
/// </summary>
internal sealed record AddOrModifyASystemPerformedEvent(bool SuccessfullyAddedOrModifiedASystem, SignInInfo TheAddedOrModifiedSignInInfo) : IEvent;

/// <summary>
/// Opens the add-or-modify page and waits until it gives back the system it signed into; a page
/// closed without signing in gives a failed event.
/// </summary>
internal sealed class AddOrModifyASystemSideEffect
{
    private readonly INavigationService _navigationService;

    public AddOrModifyASystemSideEffect(INavigationService navigationService)
    {
        _navigationService = navigationService;
    }

    public async Task<IEvent> ExecuteAsync(SignInInfo signInInfoToModify, AddOrModifyASystemObjective objective, TokenInfo tokenInfoToModify)
    {
        // A new system without any info to start from begins with an empty form.
        var parameters = signInInfoToModify is null
            ? AddOrModifyASystemParameters.AddSystemParameters()
            : AddOrModifyASystemParameters.ModifySystemParameters(signInInfoToModify, tokenInfoToModify, objective);

        var navigationResult = await _navigationService.NavigateAsyncWithResult(Pages.AddOrModifyASystemPage.Id, parameters);
        var theAddedOrModifiedSystem = navigationResult.Success ? navigationResult.Result : null;

        return new AddOrModifyASystemPerformedEvent(theAddedOrModifiedSystem is not null, theAddedOrModifiedSystem);
    }
}
