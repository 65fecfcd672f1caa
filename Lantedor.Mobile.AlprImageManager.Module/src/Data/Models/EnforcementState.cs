namespace Lantedor.Mobile.AlprImageManager.Data.Models;

/// <summary>
///     Represents the present state of an enforcement.
/// </summary>
public enum EnforcementState
{
    /// <summary>
    /// No enforcement state.
    /// </summary>
    None = 0,

    /// <summary>
    /// Enforcement is waiting for approval.
    /// </summary>
    WaitingForApproval = 1
}
