namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// This class is used to wrap all IntrusionArea events.
    /// </summary>
    public interface IIntrusionAreaEvent : ITimezoneEvent
    {
    }
}
