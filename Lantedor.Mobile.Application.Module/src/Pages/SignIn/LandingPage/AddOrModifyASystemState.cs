using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.Pages.SignIn.Enums;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage
{
    /// <summary>
    /// Represents the state for adding or modifying a system.
    /// </summary>
    /// <param name="SignInInfoToModify">
    /// The SignInInfo object that needs to be modified.
    /// </param>
    /// <param name="Objective">
    /// The objective of the AddOrModifyASystemState.
    /// </param>
    internal sealed record AddOrModifyASystemState(SignInInfo SignInInfoToModify, AddOrModifyASystemObjective Objective) : IState;
}
