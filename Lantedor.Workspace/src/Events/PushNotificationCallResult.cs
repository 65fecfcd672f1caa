namespace Lantedor.Workspace.Events;

/// <summary>
/// Whether the call of a push notification could be set up.
/// </summary>
/// <param name="CallId">The identifier of the call on the phone.</param>
/// <param name="Succeeded">Whether the call was set up.</param>
public sealed record PushNotificationCallResult(Guid CallId, bool Succeeded);
