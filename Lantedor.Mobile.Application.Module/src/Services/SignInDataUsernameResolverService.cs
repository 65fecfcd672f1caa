/*
 * Maps sign-in data to a username. Basic credentials carry the username directly. For token
 * credentials, the stored token of every non-null saved sign-in in the history is fetched
 * concurrently, and the first entry whose token equals the supplied token provides the username.
 * Any other data type, no matching entry, or a match without a username yields (false, empty
 * string).
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Workspace.Services.SignIn.Data;

namespace Lantedor.Mobile.Application.Services;

internal sealed class SignInDataUsernameResolverService : ISignInDataUsernameResolverService
{
    private readonly ISignInHistoryService _signInHistoryService;
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;
    private readonly ISignInInfoTokenService _signInInfoTokenService;

    public SignInDataUsernameResolverService(ISignInHistoryService signInHistoryService, IApplicationPersistentSettings applicationPersistentSettings, ISignInInfoTokenService signInInfoTokenService)
    {
        _signInHistoryService = signInHistoryService;
        _applicationPersistentSettings = applicationPersistentSettings;
        _signInInfoTokenService = signInInfoTokenService;
    }

    public async Task<(bool Success, string Username)> TryResolveAsync(ISignInData signInData)
    {
        if (signInData is Lantedor.Workspace.Services.SignIn.Data.SignInData.BasicSignInData basicSignInData)
        {
            // Basic data succeeds without any check on the username, so a null or empty username
            // still comes back with true.
            return (true, basicSignInData.Username);
        }

        if (signInData is Lantedor.Workspace.Services.SignIn.Data.SignInData.TokenSignInData tokenSignInData)
        {
            var signInInfoTokenDictionary = await GetSignInInfoTokenDictionaryAsync();
            // When no value matches, FirstOrDefault gives a default pair whose key is null, and
            // the null-conditional check below turns that into a failure.
            var signInHistoryEntryThatMatchesWithTheTokenSignInData = signInInfoTokenDictionary
                .FirstOrDefault(keyValuePair => keyValuePair.Value == tokenSignInData.Token).Key;

            if (signInHistoryEntryThatMatchesWithTheTokenSignInData?.Username is not null)
            {
                return (true, signInHistoryEntryThatMatchesWithTheTokenSignInData.Username);
            }
        }

        return (false, string.Empty);
    }

    /// <summary>
    /// Every saved sign-in is searched; the history always holds the last one signed into.
    /// </summary>
    private async Task<Dictionary<SignInInfo, string>> GetSignInInfoTokenDictionaryAsync()
    {
        var allSignInInfo = _signInHistoryService.GetSignInHistory();

        // Every non-null entry starts mapped to an empty string, so all keys exist before the
        // lookups run and the tasks only replace values.
        var signInInfoTokenDictionary = allSignInInfo.Where(s => s is not null).ToDictionary(signInInfo => signInInfo, _ => string.Empty);

        var tasks = new List<Task>();
        foreach (var signInInfo in allSignInInfo.Where(s => s is not null))
        {
            tasks.Add(GetTokenInfoAndAssign(signInInfoTokenDictionary, signInInfo));
        }
        // The dictionary is returned only after every lookup finishes, so each value holds a
        // lookup result rather than the empty placeholder.
        await Task.WhenAll(tasks);
        
        return signInInfoTokenDictionary;
    }

    private async Task GetTokenInfoAndAssign(Dictionary<SignInInfo, string> signInInfoTokenDictionary, SignInInfo signInInfo)
    {
        var tokenInfo = await _signInInfoTokenService.GetTokenInfoAsync(signInInfo);
        // A missing token info stores null, which can never equal a non-null token during
        // matching.
        signInInfoTokenDictionary[signInInfo] = tokenInfo?.Token;
    }
}
