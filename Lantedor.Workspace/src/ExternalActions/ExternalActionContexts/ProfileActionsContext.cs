namespace Lantedor.Workspace.ExternalActions.ExternalActionContexts;

/// <summary>
/// Context of the actions offered on the user's profile; the action tells the profile it is done,
/// so the profile can close.
/// </summary>
public sealed class ProfileActionsContext
{
    /// <summary>
    /// Gets or sets what the profile does once an action is done.
    /// </summary>
    public Action ActionCompleted { get; set; }

    public void OnActionCompleted() => ActionCompleted?.Invoke();
}
