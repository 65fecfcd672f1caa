namespace Lantedor.Mobile.Sipelia.Data.API;

/// <summary>
/// Generic type to define messages.
/// </summary>
/// <param name="Type">Type of the payload.</param>
/// <param name="Payload">Payload of the message.</param>
/// <typeparam name="T">The type of the payload.</typeparam>
public record ApiSignalingMessage<T>(SignalingMessageType Type, T Payload);
