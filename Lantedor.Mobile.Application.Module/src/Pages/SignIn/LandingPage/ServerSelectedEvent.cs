using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage;

/// <summary>
/// Represents an event triggered when a server is selected.
/// </summary>
/// <param name="SignInInfo">
/// Information used to initiate a process.
/// </param>
/// <param name="TokenGetter">
/// Function used to get authentication token.
/// </param>
public sealed record ServerSelectedEvent(SignInInfo SignInInfo, Func<SignInInfo, Task<TokenInfo>> TokenGetter) : IEvent;
