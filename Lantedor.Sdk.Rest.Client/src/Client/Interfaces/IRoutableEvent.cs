namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// An event that the server routes to the client; it adds no fields to the event base.
    /// </summary>
    public interface IRoutableEvent : IEventBase
    {
    }
}
