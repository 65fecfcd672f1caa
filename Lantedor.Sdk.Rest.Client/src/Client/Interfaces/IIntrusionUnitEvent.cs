namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an intrusion unit event.
    /// </summary>
    public interface IIntrusionUnitEvent : ITimezoneEvent
    {
    }
}
