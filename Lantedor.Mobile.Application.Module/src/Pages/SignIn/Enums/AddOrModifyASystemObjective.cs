namespace Lantedor.Mobile.Application.Pages.SignIn.Enums;

/// <summary>
/// Represents the objective of the <see cref="Pages.SignIn.AddOrModifyASystemPage.ViewModels.AddOrModifyASystemPageViewModel" />.
/// </summary>
public enum AddOrModifyASystemObjective
{
    /// <summary>
    /// Adds a new system to the sign-in history.
    /// </summary>
    CreateNewSystem,
    /// <summary>
    /// Refreshes sign-in info for an existing system.
    /// </summary>
    RefreshSignInInfo,
}
