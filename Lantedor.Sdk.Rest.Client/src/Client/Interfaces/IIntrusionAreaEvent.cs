namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// An event raised by an intrusion area.
    /// </summary>
    public interface IIntrusionAreaEvent : ITimezoneEvent
    {
    }
}
