namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Interface for custom payload event
/// </summary>
public interface ICustomPayloadEvent : ITimezoneEvent
{
    /// <summary>
    /// Gets or sets the message of the custom entity event
    /// </summary>
    string Message { get; set; }

    /// <summary>
    /// Gets or sets the custom entity event id
    /// </summary>
    public int CustomEventId { get; set; }
}
