using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.Services;
using Lantedor.Workspace.Services.SignIn.Data;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

/// <summary>
/// Carries the saved system that matches rejected sign-in data, or null when none matches.
/// </summary>
internal sealed record CorrespondingSignInInfoResultEvent(SignInInfo SignInInfo) : IEvent;

/// <summary>
/// Finds the saved system that rejected sign-in data belongs to: same directory, ignoring case,
/// and same user name.
/// </summary>
internal sealed class FindCorrespondingSignInInfoSideEffect
{
    private readonly ISignInHistoryService _signInHistoryService;
    private readonly ISignInDataUsernameResolverService _signInDataUsernameResolverService;

    public FindCorrespondingSignInInfoSideEffect(ISignInHistoryService signInHistoryService,
                                                 ISignInDataUsernameResolverService signInDataUsernameResolverService)
    {
        _signInHistoryService = signInHistoryService;
        _signInDataUsernameResolverService = signInDataUsernameResolverService;
    }

    public async Task<IEvent> ExecuteAsync(SignInData signInData)
    {
        var (resolved, username) = await _signInDataUsernameResolverService.TryResolveAsync(signInData);
        if (!resolved)
        {
            return new CorrespondingSignInInfoResultEvent(null);
        }

        var signInInfo = _signInHistoryService.GetSignInHistory()
            .FirstOrDefault(saved => string.Equals(saved.Directory, signInData.Directory, StringComparison.OrdinalIgnoreCase)
                                     && string.Equals(saved.Username, username, StringComparison.OrdinalIgnoreCase));

        return new CorrespondingSignInInfoResultEvent(signInInfo);
    }
}
