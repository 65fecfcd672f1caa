using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Interfaces.Envelopes;

namespace Lantedor.Workspace.Components.Envelopes;

/// <summary>
/// An extra action a notification offers (a button beside the notification).
/// </summary>
public sealed class NotificationAction : INotificationAction
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NotificationAction"/> class.
    /// </summary>
    /// <param name="id">The identifier the notification reports when the action is chosen.</param>
    /// <param name="name">The label of the action.</param>
    /// <param name="action">The command the action runs.</param>
    public NotificationAction(string id, string name, IActionCommand action)
    {
        Id = id;
        Name = name;
        Action = action;
    }

    /// <inheritdoc />
    public IActionCommand Action { get; }

    /// <inheritdoc />
    public string Id { get; }

    /// <inheritdoc />
    public string Name { get; }
}
