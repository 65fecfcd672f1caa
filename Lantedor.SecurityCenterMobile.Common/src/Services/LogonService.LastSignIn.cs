using Lantedor.Mobile.Application.Data;

namespace Lantedor.SecurityCenterMobile.Common.Services;

public partial class LogonService
{
    /// <summary>
    /// The sign-in the user made last, from the sign-in history; null when there is none.
    /// </summary>
    private SignInInfo GetLastSignInInfo() => _signInHistoryService.GetLastSignedInWith();
}
