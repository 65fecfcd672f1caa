namespace Lantedor.Mobile.Windows.Controls.Data;

/// <summary>
/// Holds the state regarding data validity .
/// </summary>
public enum ValidityState
{
    Valid,              // validity may change when a change is received through the event system
    /// <summary>
    /// Both removed states mean the item no longer exists; they differ only in who removed it.
    /// </summary>
    RemovedLocally,     // removed by the user in the client UI and commit on the server
    RemovedRemotely,    // removed remotely regardless of the user activity, a change received which imply the current state is known but no longer valid
}
